/*
 * Shapes for the article procedures' results and arguments. ArticulosQuery rows pair an article
 * with its group's name. ArticulosOptionsQuery carries the query's seven arguments.
 * ArticulosClasificacionDto rows pair an article's classification link with the names of its type
 * and its classification.
 */
namespace CoreEntity.Inventario.SotoredProc
{
    /// <summary>
    /// Resultado del procedimiento ArticulosQuery.
    /// </summary>
    public class ArticulosQuery
    {
        public int ArticuloId { get; set; }
        public string CodProdt { get; set; }
        public string NombreCorto { get; set; }
        public string Descripcion { get; set; }
        public int GrupoId { get; set; }
        public string GrupoName { get; set; }
        public decimal CostoUltimo { get; set; }
        public decimal PrecioVenta { get; set; }
        public bool Activo { get; set; }
        public string ImageName { get; set; }
    }

    /// <summary>
    /// Argumentos de ArticulosQuery: sus valores viajan en este orden.
    /// </summary>
    public class ArticulosOptionsQuery
    {
        /// <summary>
        /// Its only member has the value 0.
        /// </summary>
        public enum TipoFiltroST
        {
            Icontains
        }

        /// <summary>
        /// Because the values travel in declaration order, moving, removing or inserting a property
        /// here shifts the position of every value after it.
        /// </summary>
        public string CodProdtName { get; set; }
        public string CodigosProdt { get; set; }
        public int GrupoId { get; set; }
        public string CampoDescName { get; set; }
        public string NombreOrDesc { get; set; }
        /// <summary>
        /// Holds a TipoFiltroST value as an int.
        /// </summary>
        public int TipoFiltroStr { get; set; }
        public bool SoloActivos { get; set; }
    }

    /// <summary>
    /// Resultado del procedimiento ArticulosClasificacionDto.
    /// </summary>
    public class ArticulosClasificacionDto
    {
        public int ArticuloId { get; set; }
        public int TipoClasificacionId { get; set; }
        public int ClasificacionId { get; set; }
        public string TipoCalsificacion { get; set; }
        public string Clasificacion { get; set; }
        public int ReferenciaNum { get; set; }
        public bool Activo { get; set; }
    }
}
