/*
 * Converts a lambda filter into column/value strings and offers small helpers that turn values
 * into string lists or a date-range tuple. ToDictStr walks the expression tree. Conditions joined
 * with && are split recursively, and each == comparison becomes a pair of member name and value.
 * Values from captured variables are found by compiling and running that part of the tree.
 * ToDateRange builds the same three-item tuple type that GenericDataAcces checks for to produce a
 * date filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace CoreDataAcces.Helpers
{
    public static class ExprCrit
    {
        public static Dictionary<string, string> ToDictStr<T>(Expression<Func<T, bool>> expression)
        {
            // Keys ignore case, so a later test on the same member (x.Id == 1 && x.id == 2)
            // overwrites the earlier value.
            // A null expression gives an empty dictionary: no filter.
            var parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (expression != null)
                ParseExpression(expression.Body, parameters);
            return parameters;
        }
        public static List<string> ToListStr(string valores)
        {
           // Trims each piece and drops the empty ones, e.g. "a, ,b" gives ["a", "b"]; ",," gives
           // an empty list.
           return valores.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                   .ToList();
        }
        /// <summary>
        /// Envio com paramemtros object los cuales seran convertidos en string
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static List<string> ToList(params object[] param)
        {
            // A null item becomes an empty string, so the list keeps one entry for each argument.
            return param.Select(p => p?.ToString() ?? string.Empty).ToList();
        }

        public static List<string> ObtenerValoresComoStrings<T>(T obj)
        {
            var valoresString = new List<string>();

            foreach (var propiedad in typeof(T).GetProperties())
            {
                var valor = propiedad.GetValue(obj);

                // A DateTime? that holds a value also matches here, because it is boxed as a plain
                // DateTime.
                if (valor is DateTime fecha)
                {
                    // The "/" in the format is replaced by the current culture's date separator.
                    valoresString.Add(fecha.ToString("dd/MM/yyyy"));
                }
                else
                {
                    valoresString.Add(valor?.ToString() ?? string.Empty);
                }
            }

            return valoresString;
        }


        public static Tuple<string, DateTime?, DateTime?> ToDateRange(
                                                        string columnName
                                                       , DateTime? fechaInicio
                                                       , DateTime? fechaFin)
        {
            return Tuple.Create(columnName, fechaInicio, fechaFin);
        }

        /// <summary>
        /// Only &amp;&amp; nodes and == nodes take effect. Any other binary node, such as || or
        /// &gt;, adds nothing, and a non-binary node like a bare x.Active throws.
        /// </summary>
        private static void ParseExpression(Expression expr, Dictionary<string, string> dict)
        {
            if (expr is BinaryExpression be)
            {
                if (be.NodeType == ExpressionType.AndAlso)
                {
                    ParseExpression(be.Left, dict);
                    ParseExpression(be.Right, dict);
                }
                else if (be.NodeType == ExpressionType.Equal)
                {
                    // The left side must be the member itself: 5 == x.Id throws, and so does an
                    // enum comparison, where the compiler wraps the member in a conversion.
                    string memberName = GetMemberName(be.Left);
                    object value = GetValue(be.Right);

                    if (value is bool b)
                    {
                        dict[memberName] = b ? "1" : "0"; // Convertir booleanos a "1" o "0"
                    }
                    else
                    {
                        // A null value is stored as the text "null". Other values use ToString, so
                        // numbers and dates follow the current culture.
                        dict[memberName] = value?.ToString() ?? "null";
                    }
                }
            }
            else
            {
                throw new NotSupportedException("Expresión no soportada: " + expr.NodeType);
            }
        }

        private static object GetValue(Expression expr)
        {
            if (expr is ConstantExpression ce)
            {
                return ce.Value;
            }
            // Any non-constant side, for example a captured local, is compiled and invoked once
            // for each comparison.
            return Expression.Lambda(expr).Compile().DynamicInvoke();
        }



        private static string GetMemberName(Expression expr)
        {
            if (expr is MemberExpression me)
            {
                // Only the last member name is kept, so x.Cliente.Id yields "Id".
                return me.Member.Name;
            }
            throw new NotSupportedException($"No se pudo obtener el nombre de la propiedad para la expresión: {expr}");
        }


    }


}
