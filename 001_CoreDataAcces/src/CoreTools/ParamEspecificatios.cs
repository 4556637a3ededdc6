using System;
using System.Collections.Generic;

namespace CoreTools
{
    /// <summary>
    /// Parametros que viajan al Web API del ERP en cada consulta o transaccion.
    /// </summary>
    public class ParamEspecificatios<t>
    {
        public string DatabaseName { get; set; }
        public string DatabasePrincipalName { get; set; }
        public string TableName { get; set; }
        public string NameSpaceObj { get; set; }
        public string KeycolumName { get; set; }
        public string KeycolumnValue { get; set; }
        public string Json { get; set; }
        public int TypeQuery { get; set; }
        public t Params { get; set; }
        public t ParamObject { get; set; }
        public string ParamStr { get; set; }
        public string ParamCrit { get; set; }
        public Dictionary<string, string> ParamsCritList { get; set; }
        public List<string> ParamsCritSP { get; set; }
        public DateRange ParamDateRange { get; set; }
        public ParamsQuerySqlLike ParamsQuerySqlLike { get; set; }
        public bool Include { get; set; }
    }

    /// <summary>
    /// Columna, fecha inicial y fecha final (sin final: un solo dia).
    /// </summary>
    public class DateRange
    {
        public string Item1 { get; set; }
        public DateTime? Item2 { get; set; }
        public DateTime? Item3 { get; set; }
    }

    /// <summary>
    /// Columna, texto y tipo de LIKE (0 contiene, 1 empieza con, 2 termina con).
    /// </summary>
    public class ParamsQuerySqlLike
    {
        public string Item1 { get; set; }
        public string Item2 { get; set; }
        public int Item3 { get; set; }
    }
}
