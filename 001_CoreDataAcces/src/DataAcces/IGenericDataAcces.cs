using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace CoreDataAcces.DataAcces
{
    /// <summary>
    /// Lo que la app usa de GenericDataAcces a través del contenedor de servicios.
    /// </summary>
    public interface IGenericDataAcces
    {
        Task<List<t>> QueryAll<t>(string _columnsview = "*");
        Task<List<t>> QueryAllExpr<t>(Expression<Func<t, bool>> criteria = null, string orderBy = null, int? top = null);
        Task<t> QueryOneExpr<t>(Expression<Func<t, bool>> criteria = null, string orderBy = null, int? top = null);
        Task<List<t>> QueryAllCrit<t>(params object[] _cryteria);
        Task<t> Crud<t>(t Item, int _opt, string columsUpdate = null);
    }
}
