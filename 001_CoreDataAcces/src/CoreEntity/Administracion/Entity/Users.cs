/*
 * Account row keyed by Idusuario through [Key], holding the names that identify a user and the
 * stored password hash.
 */
using System.ComponentModel.DataAnnotations;

namespace CoreEntity.Administracion.Entity
{
    public class Users
    {
        [Key]
        public int Idusuario { get; set; }
        public string Usuario { get; set; }
        public string CodigoUser { get; set; }
        /// <summary>
        /// SHA-256 de la clave (Tools.Security.Encryting).
        /// </summary>
        public string Passw { get; set; }
    }
}
