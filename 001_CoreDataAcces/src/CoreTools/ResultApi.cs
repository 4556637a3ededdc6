using System.Collections.Generic;

namespace CoreTools
{
    /// <summary>
    /// Respuesta del Web API del ERP: Data es el primer registro y DataList todos los registros.
    /// </summary>
    public class ResultApi<t>
    {
        public bool IsSuccess { get; set; }
        public string ErrorMsj { get; set; }
        public t Data { get; set; }
        public List<t> DataList { get; set; }
    }
}
