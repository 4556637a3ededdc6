using CoreEntity.Inventario.Entity;

namespace CoreEntity.Inventario.SotoredProc
{
    /// <summary>
    /// Procedimiento ArticulosTransact: el articulo con sus presentaciones y clasificaciones en
    /// JSON; TipoTrans 0 inserta, 1 actualiza.
    /// </summary>
    public class ArticulosTransact : Articulos
    {
        public string ArticulosUnidadesMedidaJson { get; set; }
        public string ArticulosClaificacionJson { get; set; }
        public int TipoTrans { get; set; }

        public ArticulosTransact()
        {
        }

        public ArticulosTransact(Articulos articulo)
        {
            foreach (var prop in typeof(Articulos).GetProperties())
            {
                prop.SetValue(this, prop.GetValue(articulo));
            }
        }
    }
}
