/*
 * Article row keyed by ArticuloId through [Key]. The [Required] marks on CodProdt and NombreCorto
 * are what ValidDataObjects.ValidBeforeInsertOrUpdate checks when it is given an Articulos, and
 * their ErrorMessage texts are what it joins into its Message.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace CoreEntity.Inventario.Entity
{
    public class Articulos
    {
        [Key]
        public int ArticuloId { get; set; }
        [Required(ErrorMessage = "El código del artículo es requerido")]
        public string CodProdt { get; set; }
        [Required(ErrorMessage = "El nombre corto es requerido")]
        public string NombreCorto { get; set; }
        public string Descripcion { get; set; }
        public int GrupoId { get; set; }
        public int UmdId { get; set; }
        public decimal CostoUltimo { get; set; }
        public decimal Impuesto { get; set; }
        public decimal Margen { get; set; }
        public decimal MargenMinimo { get; set; }
        public decimal PrecioVenta { get; set; }
        public bool Activo { get; set; }
        public string ImageName { get; set; }
        /// <summary>
        /// Nullable, so a row with no creation date reads back as null instead of a default date.
        /// </summary>
        public DateTime? FechaCreacion { get; set; }
    }
}
