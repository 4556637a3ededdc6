using CoreDataAcces.Api;
using CoreDataAcces.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace CoreTools
{
    /// <summary>
    /// Llamadas al Web API del ERP (Settings.ErpWebApiUrl) a traves de ApiService; un fallo llega
    /// como IsSuccess false con el mensaje en ErrorMsj.
    /// </summary>
    public static class TransactionsObjApi<t>
    {
        /// <summary>
        /// POST api/{controller}/{action} con los parametros en el cuerpo.
        /// </summary>
        public static async Task<ResultApi<t>> PostGet(string controller, string action, ParamEspecificatios<t> param, string token)
        {
            var response = await new ApiService().Post<object>(Settings.ErpWebApiUrl, "api/", $"{controller}/{action}", param, token);
            if (!response.IsSuccess)
            {
                return new ResultApi<t> { IsSuccess = false, ErrorMsj = response.Message };
            }
            return ((JToken)response.Result).ToObject<ResultApi<t>>();
        }

        /// <summary>
        /// GET api/{controller}/{action}/{arg0}/{arg1}/...
        /// </summary>
        public static async Task<ResultApi<t>> GetObjectApi(string controller, string action, string token, object[] args)
        {
            var ruta = string.Join("/", args.Select(a => Uri.EscapeDataString(a?.ToString() ?? string.Empty)));
            var response = await new ApiService().GetOneObject<ResultApi<t>>(Settings.ErpWebApiUrl, "api/", $"{controller}/{action}/{ruta}", token);
            if (!response.IsSuccess)
            {
                return new ResultApi<t> { IsSuccess = false, ErrorMsj = response.Message };
            }
            return (ResultApi<t>)response.Result;
        }
    }
}
