using CoreDataAcces.Api;
using CoreDataAcces.Helpers;
using CoreTools;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Tools;

namespace CoreDataAcces.DataAcces
{
    /// <summary>
    /// Sends every request to the controller given in the constructor; each operation names its
    /// action and passes a parameter object.
    /// </summary>
    public class GenericDataAcces : IGenericDataAcces
    {
        private readonly string _controllerName;

        public GenericDataAcces(string controllerName)
        {
            _controllerName = controllerName;
        }

        private static string QuoteIdentifier(string name)
        {
            // Quotes each dot-separated part and doubles any closing bracket, e.g. "dbo.Tab]x"
            // becomes "[dbo].[Tab]]x]"; null gives "[]".
            return string.Join(".", (name ?? string.Empty).Split('.')
                .Select(p => "[" + p.Trim().Replace("]", "]]") + "]"));
        }

        private static string QuoteLiteral(string value)
        {
            // Doubles single quotes inside the value, e.g. O'Neil becomes 'O''Neil'; null becomes
            // ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        #region Transacciones

        /// <summary>
        /// Para funciones de borrado puede actualizado puede ser de un solo objeto o masivo ejemplo
        /// await _boletaGenericDataAcces.Traansactions(obj,(int)OptionsQuery.Update, new params object[] { obj1,obj2,obj*,"param1","param2"...});
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="obj"></param>
        /// <param name="TpoOptions"></param>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<ResultApi<t>> Traansactions<t>(t obj, int TpoOptions, params object[] _cryteria)
        {
            // Builds the parameter object from t's name, its key and JSON, applies the optional
            // criteria, and posts it to the "Transact" action.
            var result = new ResultApi<t>();

            try
            {
                // Generacion de parametros para llamar a la funcion que se requiere
                #region  Parametros

                // Datos del objeto principal
                string tableName = typeof(t).Name;
                string keyPropertyName = string.Empty, KeyPropertyValueStr = string.Empty;
                Type type = typeof(t);
                var properties = type.GetProperties();
                foreach (var prop in properties)
                {
                    // The first property marked [Key] wins; its value must not be null or ToString
                    // throws.
                    if (Attribute.IsDefined(prop, typeof(System.ComponentModel.DataAnnotations.KeyAttribute)))
                    {
                        keyPropertyName = prop.Name; // aqui se obtiene la clave principal del objeto, first tabla
                        KeyPropertyValueStr = prop.GetValue(obj).ToString();
                        break;
                    }
                }
                // When no [Key] is found, a property named exactly "Id" is used as the key; with
                // neither, the key name and value stay empty.
                bool HastPropertyKey = type.GetProperty("Id") != null;
                if (string.IsNullOrEmpty(keyPropertyName) && HastPropertyKey)
                {
                    keyPropertyName = "Id";
                    KeyPropertyValueStr = properties.FirstOrDefault(p => p.Name == keyPropertyName).GetValue(obj).ToString();
                }

                // Datos para la query y procedures a utilizar
                string DatabaseName = Attribute.GetCustomAttribute(type, typeof(NombreDatabaseAttribute)) is NombreDatabaseAttribute nombreDatabaseAttribute
                    ? nombreDatabaseAttribute.NombreDatabase : null;

                // The whole object is serialized; a List<t> criterion below replaces this JSON.
                string objJson = Newtonsoft.Json.JsonConvert.SerializeObject(obj);

                var param = new ParamEspecificatios<t>()
                {
                    DatabaseName = DatabaseName,
                    DatabasePrincipalName = SticObject.DatabaseNameSPGeneric,
                    TableName = tableName.Trim(),
                    KeycolumName = keyPropertyName,
                    KeycolumnValue = KeyPropertyValueStr,
                    Json = objJson,
                    TypeQuery = TpoOptions,
                    Params = obj,
                    ParamObject = obj,
                };

                // Holds the date condition so a dictionary filter seen later can be appended with
                // AND instead of a second WHERE.
                string crytLike = string.Empty;

                param.ParamStr = string.Empty;

                //entrada de parametro aparte del objeto, los cuales tendremos soporte limitado
                //esta funcion son para Options : GetOne, GetAll que pueda incluir el objeto madre
                //y realice consultas, en donde el campo de consulta no es la key principal
                if (_cryteria != null && _cryteria.Count() > 0)
                {
                    // Criteria are processed in order and most kinds overwrite ParamStr, so the
                    // last matching criterion decides what is sent.
                    foreach (var _crit in _cryteria)
                    {
                        if (_crit is Tuple<string, DateTime?, DateTime?>)
                        {
                            var fechaParams = (Tuple<string, DateTime?, DateTime?>)_crit;

                            var NameColumn = fechaParams.Item1.ToString();
                            // Convert.ToDateTime turns a null start into DateTime.MinValue rather
                            // than leaving it null.
                            DateTime? FechaInicio = Convert.ToDateTime(fechaParams.Item2);
                            DateTime? FechaFin = fechaParams.Item3;

                            // With no end date the filter matches a single day; otherwise both
                            // bounds are inclusive on the date part only.
                            if (FechaFin == null)
                            {
                                // The yyyy-MM-dd format keeps the literal independent of the
                                // server's date settings.
                                crytLike = string.Format(" WHERE CAST({0} AS DATE) = CAST('{1:yyyy-MM-dd}' AS DATE)",
                                                          QuoteIdentifier(NameColumn), FechaInicio);
                            }
                            else
                            {
                                crytLike = string.Format(" WHERE CAST({0} AS DATE) BETWEEN CAST('{1:yyyy-MM-dd}' AS DATE) AND CAST('{2:yyyy-MM-dd}' AS DATE)",
                                                                     QuoteIdentifier(NameColumn), FechaInicio, FechaFin);
                            }

                            // Sent on its own too; a condition built before it (a dictionary) is
                            // kept and joined with AND, and a dictionary that follows joins it with AND.
                            param.ParamStr = param.ParamStr.StartsWith(" WHERE ")
                                ? param.ParamStr + " AND" + crytLike.Substring(" WHERE".Length) : crytLike;
                        }

                        if (_crit is Dictionary<string, string>)
                        {
                            //filtro dictionary
                            var collecString = (Dictionary<string, string>)_crit;

                            var crit = string.Empty;

                            if (collecString != null && collecString.Count > 0)
                            {
                                List<string> lstCrit = new List<string>();

                                foreach (var item in collecString)
                                {
                                    var campo = QuoteIdentifier(item.Key);
                                    var valores = item.Value;
	                                // Split keeps empty entries, so "1,,2" yields IN ('1','','2').
	                                var valoresLst = valores.Trim().Split(',', StringSplitOptions.None).ToList();

                                    //Si la lista tiene mas de un parametro, sera necesario colocar el operador IN
                                    var operador = valores.Contains(',') ? " IN " : " = ";

                                    //si el operador es igual a 'IN' requiere de ciertos paretesis
                                    var valoresSQL = operador.Trim() == "IN"
                                        ? "(" + string.Join(",", valoresLst.Select(v => QuoteLiteral(v.Trim()))) + ")"
                                        : QuoteLiteral(valores);

                                    //creacion de la condicion traduccido a SQL
                                    var condicional = $"{campo}{operador}{valoresSQL}";
                                    lstCrit.Add(condicional);
                                }
                                //condicion lista para implementar AND creando la estructura de SQL
                                crit = string.Join(" AND ", lstCrit);
                                // Starts with WHERE when no date condition was built before,
                                // otherwise joins with AND.
                                var condicion = $"{(string.IsNullOrEmpty(crytLike) ? " WHERE " : " AND ")}{crit}";

                                param.ParamStr = $"{crytLike}{condicion}";

                            }
                        }
                        //filtro str
                        if (_crit is List<string>)
                        {
                            // Quotes are doubled first, then each comma becomes a quoted
                            // separator, so ["a","b"] gives 'a','b'; a comma inside a value also
                            // splits it.
                            var valores = string.Join(",", ((List<string>)_crit).Select(v => v?.Replace("'", "''"))).Replace(",", "','");
                            param.ParamStr = $"'{valores}'";
                        }
                        //filtro object , json
                        if (_crit is List<t>)
                        {
                            // A list of t replaces the JSON of the main object so the service
                            // receives the whole batch.
                            param.Json = Newtonsoft.Json.JsonConvert.SerializeObject(_crit);

                        }
                        //filtro str
                        if (_crit is string)
                        {
                            // A plain string is sent as is, replacing any filter built from
                            // earlier criteria.
                            param.ParamStr = (string)_crit;
                        }
                    }
                }
                #endregion
                // A failed result is turned into an exception, so callers never receive a
                // ResultApi with IsSuccess false.
                result = await TransactionsObjApi<t>.PostGet(_controllerName, "Transact", param, "");
                if (!result.IsSuccess)
                {
                    throw new Exception(result.ErrorMsj);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                result = null;
                throw ex;
            }
            return result;
        }

        /// <summary>
        ///  debe hacer referece a CoreTools, con el uso de las funciones nativas normalMapping = false;
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_params"></param>
        /// <returns></returns>
        public async Task<ResultApi<t>> QueryGenericData<t>(ParamEspecificatios<t> _params)
        {
            // Posts an already-built parameter object unchanged; failure is raised as an exception
            // carrying the service message.
            var result = new ResultApi<t>();
            try
            {
                result = await TransactionsObjApi<t>.PostGet(_controllerName, "Transact", _params, "");
                if (!result.IsSuccess)
                {
                    throw new Exception(result.ErrorMsj);
                }
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;

            }
            return result;
        }
        #endregion

        #region Transacciones Especificas

        /// <summary>
        /// Transacion "QueryAll",
        /// _cryteria =General puede ser un cryterio case sentive, puede ser un QuerySqlLike donde se implementa el parametro y se busca todo el contenido
        ///      entre un mismo string, para where = '',toma comilla simple
        ///      puede ser LIST , para where in (''),toma comoa parametro '',
        ///      puede tomar bool
        ///      DateRange cryterio de fecha a filtrar
        ///      ParamsCritSP => para filtro where = ''
        ///      ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<t>> GetAll<t>(t obj, int TpoOptions , params object[] _cryteria)
        {
            // Returns null when DataList is not a List<t>, because of the "as" cast.
            var result = new List<t>();
            try
            {
                // A failed call throws inside Traansactions, so the null check below only covers a
                // null result from the service call.
                ResultApi<t> _excuteTrans = await Traansactions<t>(obj,TpoOptions ,_cryteria);
                if (_excuteTrans == null)
                {
                    throw new Exception("No se encontro registros");
                }
                result = _excuteTrans.DataList as List<t>;
            }
            catch (Exception es)
            {
                result = null;
                throw es;
            }
            return result;
        }

        /// <summary>
        /// Implementar cryteros
        /// ParamObject => para inclusiones de objetos salen al mismo tiempo, ideal para objetos hijos 
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// salen con el objeto hijo y padre 
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> GetOne<t>(t obj, int TpoOptions, params object[] _cryteria)
        {
            // Returns the single Data item of the transaction.
            t result = default(t);
            try
            {
                var _excuteTrans = await Traansactions<t>(obj, TpoOptions, _cryteria);
                if (_excuteTrans == null)
                {
                    throw new Exception("No se encontro registros");
                }
                result = _excuteTrans.Data;
            }
            catch (Exception es)
            {
                result = default(t);
                throw es;
            }
            return result;
        }

        /// <summary>
        /// Insertar o actualizar, debe mandar el cryterio del objeto padre con key incremental por cryterio y obj json que se actualizara
        /// puede pasar el string de colums que se actualizaran en caso no sean todas
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> InsertOrUpdate<t>(t obj, int TpoOptions , params object[] _cryteria)
        {
            // The service decides between insert and update from TpoOptions; this method only
            // forwards it and returns Data.
            t result = default(t);
            try
            {
                var _excuteTrans = await Traansactions<t>(obj, TpoOptions , _cryteria);
                if (_excuteTrans == null)
                {
                    throw new Exception("No se encontro registros");
                }
                result = _excuteTrans.Data;
            }
            catch (Exception es)
            {
                result = default(t);
                throw es;
            }
            return result;
        }

        /// <summary>
        /// Query show all funciones que cumplan con la condiciones de pasan en los cryterios, genericos
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// salen con el objeto hijo y padre SOLO PARA objeto hijo PARA ESTAS FUNCIONES
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> QueryOne<t>(int keyValue)
        {
            // Looks up by a numeric key only, with child objects not included.
            t result = default(t);
            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;

                // Arguments go in this order: table name, namespace, key, include flag.
                var _excuteTrans = await TransactionsObjApi<t>.GetObjectApi(_controllerName,"QueryOne", string.Empty, new object[] { tableName, NameSpaceObj, keyValue,false });
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.Data;
            }
            catch (Exception es)
            {
                result = default(t);
                throw es;
            }
            return result;
        }

        /// <summary>
        /// Con opcion de incluir 
        /// Query show all funciones que cumplan con la condiciones de pasan en los cryterios, genericos
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// salen con el objeto hijo y padre SOLO PARA objeto hijo PARA ESTAS FUNCIONES
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="keyValue"></param>
        /// <param name="include"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> QueryOne<t>(int keyValue, bool include)
        {
            // Same as the overload above, with the include flag passed through.
            t result = default(t);
            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;

                var _excuteTrans = await TransactionsObjApi<t>.GetObjectApi(_controllerName,"QueryOne", string.Empty, new object[] { tableName, NameSpaceObj, keyValue, include });
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.Data;
            }
            catch (Exception es)
            {
                result = default(t);
                throw es;
            }
            return result;
        }

        /// <summary>
        /// se usa por si la tabla madre  tiene mas de un solo crierio para buscarlo
        /// , buscara dentro de la tabla loscampos que se pasan en el cryterio
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> QueryOneCrit<t>(params object[] _cryteria)
        {
            // Each criterion type fills its own field; a second criterion of the same type
            // replaces the first.
            t result = default(t);
            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;
                ParamEspecificatios<t> param = new ParamEspecificatios<t>();
                param.TableName = tableName;
                param.NameSpaceObj = NameSpaceObj;
          

                if (_cryteria != null)
                {
                    foreach (var _crit in _cryteria)
                    {
                        if (_crit is Tuple<string, DateTime?, DateTime?>)
                        {
                            var fechaParams = (Tuple<string, DateTime?, DateTime?>)_crit;

                            // The tuple is copied into the service's DateRange so it is serialized
                            // with named fields.
                            var dateRangeFecha = new DateRange();
                            dateRangeFecha.Item1 = fechaParams.Item1;
                            dateRangeFecha.Item2 = fechaParams.Item2;
                            dateRangeFecha.Item3 = fechaParams.Item3;

                            param.ParamDateRange = dateRangeFecha;
                        }

                        if (_crit is Dictionary<string, string>)
                        {
                            param.ParamsCritList = (Dictionary<string, string>)_crit;
                        }

                        if (_crit is List<string>)
                        {
                            param.ParamsCritSP = (List<string>)_crit;
                        }

                        if (_crit is string)
                        {
                            param.ParamCrit = _crit.ToString();
                        }
                    }
                }

                // Unlike Traansactions, no SQL is built here; raw criteria go to the
                // "QueryOneCrit" action.
                var _excuteTrans = await TransactionsObjApi<t>.PostGet(_controllerName,"QueryOneCrit", param, "");
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.Data;
            }
            catch (Exception es)
            {
                result = default(t);
                throw es;
            }
            return result;
        }

        /// <summary>
        /// se usa por si la tabla madre puede tener mas de un cryterio , cyando es mas de uno , entra al stream de foreach que carga los cryterios cargados
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// por defecto lleva estado activo, para mas opciones hacer una funcion agte
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_columnsview"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<t>> QueryAll<t>(string _columnsview = "*")
        {
            // The default "*" asks for every column; any other value is sent as given.
            var result = new List<t>();

            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;

                // Arguments go in this order: table name, namespace, column list, include flag.
                var _excuteTrans = await TransactionsObjApi<t>.GetObjectApi(_controllerName,"QueryAll",string.Empty, new object[] { tableName, NameSpaceObj, _columnsview,false });
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.DataList as List<t>;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Con opcion de incluir 
        /// se usa por si la tabla madre puede tener mas de un cryterio , cyando es mas de uno , entra al stream de foreach que carga los cryterios cargados
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// por defecto lleva estado activo, para mas opciones hacer una funcion agte
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="include"></param>
        /// <param name="_columnsview"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<t>> QueryAll<t>(bool include, string _columnsview = "*")
        {
            // Same as the overload above, with the include flag passed through.
            var result = new List<t>();
            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;

                var _excuteTrans = await TransactionsObjApi<t>.GetObjectApi(_controllerName, "QueryAll", string.Empty, new object[] { tableName, NameSpaceObj, _columnsview, include });
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.DataList as List<t>;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            return result;
        }

        /// <summary>
        /// Lista los registros , y opcion de cryterios especificos , puede usarse cuando un objeto tiene mas de dos columnas del mismo tipo , pero que
        /// requieren mas condiciones en la consulta, el tema que los campos a pasar sean del mimso tipo, y que para ello deban pasarse por 
        /// alguna condicion en especial, fechas por catego a mayor
        /// Query show all funciones que cumplan con la condiciones de pasan en los cryterios, genericos
        /// ParamobjectHijo=>metodo where = '' incluye objeto hijo 
        /// ParamsQuerySqlLike => para filtro where  like '% % '
        /// ParamsQuerySqlContains => para like '%',String.Concat(scol = '","',scol, '"'), sistema que cuenta el numero de veces que se repite un campo en un string
        /// ParamsCritSP => para filtro where = ''
        /// ParamsCritList => para filtros where in (''), donde la keyquey es el columnName y valor o valores que se pasan
        /// salen con el objeto hijo y padre 
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="_cryteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<t>> QueryAllCrit<t>(params object[] _cryteria)
	    {
            // Each criterion is routed by its exact runtime type; types not matched below are
            // ignored without error.
            var result = new List<t>();

            try
            {
                string tableName = typeof(t).Name;
                string NameSpaceObj = typeof(t).Namespace;

                ParamEspecificatios<t> param = new ParamEspecificatios<t>();
                param.TableName = tableName;
                param.NameSpaceObj = NameSpaceObj;

                if (_cryteria != null)
                {
                    foreach (var _crit in _cryteria)
                    {
                        if (_crit is Tuple<string, DateTime?, DateTime?>)
                        {

                            var fechaParams = (Tuple<string, DateTime?, DateTime?>)_crit;

                            var dateRangeFecha = new DateRange();
                            dateRangeFecha.Item1 = fechaParams.Item1;
                            dateRangeFecha.Item2 = fechaParams.Item2;
                            dateRangeFecha.Item3 = fechaParams.Item3;

                            param.ParamDateRange = dateRangeFecha;
                        }

                        // A (string, string, int) tuple is read as a LIKE filter and copied field
                        // by field.
                        if (_crit is Tuple<string, string, int>)
                        {
                            var sqlLike = (Tuple<string, string, int>)_crit;

                            var paramsQueryLike = new ParamsQuerySqlLike();
                            paramsQueryLike.Item1 = sqlLike.Item1;
                            paramsQueryLike.Item2 = sqlLike.Item2;
                            paramsQueryLike.Item3 = sqlLike.Item3;

                            param.ParamsQuerySqlLike = paramsQueryLike;
                        }
                        //estableces metodo wile in
                        if (_crit is Dictionary<string, string>)
                        {
                            param.ParamsCritList = (Dictionary<string, string>)_crit;
                        }

                        //estableces metodo where =
                        if (_crit is List<string>)
                        {
                            param.ParamsCritSP = (List<string>)_crit;
                        }

                        //estableces metodo where in , por campo
                        if (_crit is Tuple<string>)
                        {
                            param.ParamStr = ((Tuple<string>)_crit).Item1.ToString();
                        }
                        //estableces metodo where = 
                        if (_crit is string)
                        {
                            param.ParamCrit = _crit.ToString();
                        }

                        // A bool argument is read as the include flag, not as a filter value.
                        if (_crit is bool)
                        {
                            param.Include = Convert.ToBoolean(_crit);
                        }
                    }
                }

                var _excuteTrans = await TransactionsObjApi<t>.PostGet(_controllerName,"QueryAllCrit" , param, "");
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                result = _excuteTrans.DataList as List<t>;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            return result;
        }


        #endregion

        #region Transacciones Especificas Expressions

        /// <summary>
        /// Query show all funciones que cumplan con la condiciones de pasan en los cryterios, genericos
        /// salen con el objeto hijo y padre SOLO PARA objeto hijo PARA ESTAS FUNCIONES
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="criteria"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<List<t>> QueryAllExpr<t>(Expression<Func<t,bool>> criteria = null, string orderBy = null, int? top = null)
        {
            // A null criteria expression lists every row; orderBy and top are not sent.
            var _list = new List<t>();
            try
            {
                var lstExpreCrit = ExprCrit.ToDictStr(criteria);

                // The dictionary is passed as the only criterion, so every pair becomes an
                // equality or IN filter.
                _list = await this.QueryAllCrit<t>(lstExpreCrit);
            }
            catch (Exception)
            {
                _list = null;
                throw ;
            }
            return _list;
        }

        /// <summary>
        /// Query show ONE funciones que cumplan con la condiciones de pasan en los cryterios, genericos
        /// salen con el objeto hijo y padre SOLO PARA objeto hijo PARA ESTAS FUNCIONES
        /// </summary>
        /// <typeparam name="t"></typeparam>
        /// <param name="criteria"> key= valueColum y value= valueField </param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> QueryOneExpr<t>(Expression<Func<t, bool>> criteria = null, string orderBy = null, int? top = null)
        {
            var result = default(t);
            try
            {
                // Goes through the same path as QueryAllExpr, but reads a single record.
                var lstExpreCrit = ExprCrit.ToDictStr(criteria);

                result = await this.QueryOneCrit<t>(lstExpreCrit);
            }
            catch (Exception ex)
            {
                result = default(t);
                throw ex;
            }
            return result;
        }


        #endregion

        #region Transacciones Especificas por objeto

        /// <summary>
        /// Metodo automatico para un crud, element, opt, string[], request
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="_opt"></param>
        /// <param name="columsUpdate"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public async Task<t> Crud<t>(t Item, int _opt , string columsUpdate = null)
        {
            try
            {
                // Validation runs before any request is sent; a failure throws with the validation
                // message.
                ResponseApi response = ValidDataObjects.ValidBeforeInsertOrUpdate(Item);
                if (response.IsSuccess == false)
                {
                    throw new Exception(response.Message);
                }

                ParamEspecificatios<t> _params = new ParamEspecificatios<t>();
                _params.ParamObject = Item;
                _params.Json = Newtonsoft.Json.JsonConvert.SerializeObject(Item);
                _params.TableName = typeof(t).Name;
                _params.NameSpaceObj = typeof(t).Namespace;
                // A null column list is sent as is; the service receives null rather than an empty
                // string.
                _params.ParamStr = columsUpdate;
                _params.TypeQuery = _opt;

                var _excuteTrans = await TransactionsObjApi<t>.PostGet(_controllerName,"Crud", _params, "");
                if (!_excuteTrans.IsSuccess)
                {
                    throw new Exception(_excuteTrans.ErrorMsj);
                }
                // The returned object replaces the input, so values set by the service (such as a
                // new key) reach the caller.
                Item = _excuteTrans.Data;
            }
            catch (Exception e)
            {
                Item = default(t);
                throw e;
            }
            return Item;
        }
        #endregion




    }




}
