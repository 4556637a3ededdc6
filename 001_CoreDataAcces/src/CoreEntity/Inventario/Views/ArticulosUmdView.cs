namespace CoreEntity.Inventario.Views
{
    /// <summary>
    /// Presentaciones de un articulo: vista sobre ArticulosUmd y Umd.
    /// </summary>
    public class ArticulosUmdView
    {
        public int ArticuloId { get; set; }
        public int UmdId { get; set; }
        /// <summary>
        /// Nombre de la unidad de medida.
        /// </summary>
        public string UmdConv { get; set; }
        public decimal Factor { get; set; }
        /// <summary>
        /// Costo del articulo por el factor.
        /// </summary>
        public decimal CostoTotal { get; set; }
        public decimal PrecioVenta { get; set; }
    }
}
