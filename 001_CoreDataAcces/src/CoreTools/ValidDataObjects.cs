/*
 * Checks an object against its DataAnnotations before it is written and reports the outcome as a
 * ResponseApi made of a success flag and a single text.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace CoreTools
{
    public class ResponseApi
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; }
    }

    public static class ValidDataObjects
    {
        /// <summary>
        /// Valida las DataAnnotations de todas las propiedades; Message junta los mensajes.
        /// </summary>
        public static ResponseApi ValidBeforeInsertOrUpdate<t>(t item)
        {
            var errores = new List<ValidationResult>();
            // Passing true checks every validation attribute on every property, not only
            // [Required]. Each failure is collected in errores.
            bool valido = Validator.TryValidateObject(item, new ValidationContext(item), errores, true);
            // On success no messages are joined, so Message is an empty string, not null.
            return new ResponseApi
            {
                IsSuccess = valido,
                Message = string.Join("\n", errores.Select(e => e.ErrorMessage))
            };
        }
    }
}
