/*
 * Catalog rows for units of measure, groups, classification types and classifications. Each is
 * keyed by its [Key] property and carries an Activo flag. Clasificaciones refers to its type
 * through TipoClasificacionId, the key of ClasificacionTipo.
 */
using System.ComponentModel.DataAnnotations;

namespace CoreEntity.Inventario.Entity
{
    public class Umd
    {
        [Key]
        public int UmdId { get; set; }
        public string UmdName { get; set; }
        public bool Activo { get; set; }
    }

    public class Grupos
    {
        [Key]
        public int GrupoId { get; set; }
        public string GrupoName { get; set; }
        public string GrupoDesc { get; set; }
        /// <summary>
        /// DatosGeneralesStep offers only the groups whose Activo is true.
        /// </summary>
        public bool Activo { get; set; }
    }

    public class ClasificacionTipo
    {
        [Key]
        public int TipoClasificacionId { get; set; }
        public string TipoCalsificacion { get; set; }
        public bool Activo { get; set; }
    }

    public class Clasificaciones
    {
        [Key]
        public int ClasificacionId { get; set; }
        public int TipoClasificacionId { get; set; }
        public string Clasificacion { get; set; }
        public int ReferenciaNum { get; set; }
        public bool Activo { get; set; }
    }
}
