// Stand-in for the ERP's Web API: its queries and procedures over SQLite, one transaction a call.
using System.Text.RegularExpressions;
using CoreDataAcces.Helpers;
using CoreTools;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace ErpWebApi;

public sealed class ErpDb : IDisposable
{
    private readonly SqliteConnection cn;
    private readonly SqliteTransaction tx;

    private sealed record Tabla(string Nombre, List<string> Columnas, string Key);

    public ErpDb(string rutaDb)
    {
        cn = new SqliteConnection($"Data Source={rutaDb}");
        cn.Open();
        tx = cn.BeginTransaction();
    }

    public void Confirmar() => tx.Commit();

    public void Dispose()
    {
        tx.Dispose();
        cn.Dispose();
    }

    #region Rutas

    public List<JObject> QueryAll(string table, string columns)
    {
        var t = LeerTabla(table);
        var cols = columns == "*" ? "*" : string.Join(", ", columns.Split(',').Select(c => Col(t, c.Trim())));
        return Consultar($"SELECT {cols} FROM {Q(t.Nombre)}");
    }

    public List<JObject> QueryOne(string table, string key)
    {
        var t = LeerTabla(table);
        return Consultar($"SELECT * FROM {Q(t.Nombre)} WHERE {Q(t.Key)} = @p0", key);
    }

    public List<JObject> Transact(ParamEspecificatios<JObject> p)
    {
        var t = LeerTabla(p.TableName);
        var op = (OptionsQuery)p.TypeQuery;
        if (op is OptionsQuery.GetAll or OptionsQuery.GetOne)
        {
            var cond = Condicion(p.ParamStr, t);
            if (cond == null && op == OptionsQuery.GetOne)
                return Consultar($"SELECT * FROM {Q(t.Nombre)} WHERE {Col(t, p.KeycolumName)} = @p0", p.KeycolumnValue);
            return Consultar($"SELECT * FROM {Q(t.Nombre)}" + (cond == null ? "" : " WHERE " + cond));
        }
        var token = JToken.Parse(p.Json);
        var objetos = token is JArray arr ? arr.Cast<JObject>() : [(JObject)token];
        return objetos.Select(o => Guardar(t, op, o, null)).ToList();
    }

    public List<JObject> Criterios(ParamEspecificatios<JObject> p)
    {
        if (EsProcedimiento(p))
            return p.TableName switch
            {
                "ArticulosQuery" => ArticulosQuery(p.ParamsCritSP ?? []),
                "ArticulosClasificacionDto" => ArticulosClasificacionDto(p.ParamsCritSP ?? []),
                _ => throw new InvalidOperationException($"Procedimiento desconocido: {p.TableName}")
            };

        var t = LeerTabla(p.TableName);
        var valores = new List<object>();
        string P(object v) { valores.Add(v); return "@p" + (valores.Count - 1); }
        var cond = new List<string>();
        foreach (var (col, val) in p.ParamsCritList ?? [])
            cond.Add(val.Contains(',')
                ? $"{Col(t, col)} IN ({string.Join(",", val.Split(',').Select(v => P(v.Trim())))})"
                : $"{Col(t, col)} = {P(val)}");
        if (p.ParamCrit != null)
            cond.Add($"{Q(t.Key)} = {P(p.ParamCrit)}");
        if (p.ParamsCritSP?.Count > 0)
            cond.Add($"{Q(t.Key)} IN ({string.Join(",", p.ParamsCritSP.Select(P))})");
        if (Condicion(p.ParamStr, t) is string fragmento)
            cond.Add(fragmento);
        if (p.ParamDateRange is DateRange r)
            cond.Add(r.Item3 == null
                ? $"date({Col(t, r.Item1)}) = date({P($"{r.Item2:yyyy-MM-dd}")})"
                : $"date({Col(t, r.Item1)}) BETWEEN date({P($"{r.Item2:yyyy-MM-dd}")}) AND date({P($"{r.Item3:yyyy-MM-dd}")})");
        if (p.ParamsQuerySqlLike is ParamsQuerySqlLike l)
            cond.Add($"{Col(t, l.Item1)} LIKE {P(l.Item3 switch { 1 => l.Item2 + "%", 2 => "%" + l.Item2, _ => "%" + l.Item2 + "%" })}");

        return Consultar($"SELECT * FROM {Q(t.Nombre)}" + (cond.Count > 0 ? " WHERE " + string.Join(" AND ", cond) : ""), valores.ToArray());
    }

    public List<JObject> Crud(ParamEspecificatios<JObject> p)
    {
        var obj = JObject.Parse(p.Json);
        if (EsProcedimiento(p))
            return p.TableName == "ArticulosTransact"
                ? [ArticulosTransact(obj)]
                : throw new InvalidOperationException($"Procedimiento desconocido: {p.TableName}");
        return [Guardar(LeerTabla(p.TableName), (OptionsQuery)p.TypeQuery, obj, p.ParamStr)];
    }

    #endregion

    #region Procedimientos

    // ArticulosQuery(CodProdtName, CodigosProdt, GrupoId, CampoDescName, NombreOrDesc, TipoFiltroStr, SoloActivos)
    private List<JObject> ArticulosQuery(List<string> args)
    {
        string Arg(int i) => i < args.Count ? args[i] : "";
        var t = LeerTabla("Articulos");
        var valores = new List<object>();
        string P(object v) { valores.Add(v); return "@p" + (valores.Count - 1); }
        var sql = "SELECT a.ArticuloId, a.CodProdt, a.NombreCorto, a.Descripcion, a.GrupoId, g.GrupoName, a.CostoUltimo, "
                + "a.PrecioVenta, a.Activo, a.ImageName FROM Articulos a LEFT JOIN Grupos g ON g.GrupoId = a.GrupoId WHERE 1 = 1";
        if (!string.IsNullOrWhiteSpace(Arg(1)))
            sql += $" AND a.{Col(t, Arg(0))} IN ({string.Join(",", ExprCrit.ToListStr(Arg(1)).Select(P))})";
        if (int.TryParse(Arg(2), out int grupo) && grupo != 0)
            sql += $" AND a.GrupoId = {P(grupo)}";
        // TipoFiltroST.Icontains: contains, any case (SQLite's LIKE).
        if (!string.IsNullOrEmpty(Arg(4)))
            sql += $" AND a.{Col(t, Arg(3))} LIKE {P("%" + Arg(4) + "%")}";
        if (Arg(6) == bool.TrueString)
            sql += " AND a.Activo = 1";
        return Consultar(sql, valores.ToArray());
    }

    // ArticulosClasificacionDto(ArticuloId)
    private List<JObject> ArticulosClasificacionDto(List<string> args)
        => Consultar("SELECT ac.ArticuloId, ac.TipoClasificacionId, ac.ClasificacionId, t.TipoCalsificacion, c.Clasificacion, "
                   + "c.ReferenciaNum, ac.Activo FROM ArticulosClasificacion ac "
                   + "JOIN ClasificacionTipo t ON t.TipoClasificacionId = ac.TipoClasificacionId "
                   + "JOIN Clasificaciones c ON c.ClasificacionId = ac.ClasificacionId WHERE ac.ArticuloId = @p0",
                     args.FirstOrDefault());

    // ArticulosTransact(json): TipoTrans 0 inserts, 1 updates; then replaces its units and classifications.
    private JObject ArticulosTransact(JObject o)
    {
        bool nuevo = o.Value<int>("TipoTrans") == 0;
        if (nuevo)
        {
            o["ArticuloId"] = 0;
            o["FechaCreacion"] = DateTime.Today;
        }
        var articulo = Guardar(LeerTabla("Articulos"), nuevo ? OptionsQuery.Insert : OptionsQuery.Update, o, null);
        int id = articulo.Value<int>("ArticuloId");
        foreach (var (tabla, lista) in new[] { ("ArticulosUmd", "ArticulosUnidadesMedidaJson"), ("ArticulosClasificacion", "ArticulosClaificacionJson") })
        {
            var t = LeerTabla(tabla);
            Ejecutar($"DELETE FROM {Q(tabla)} WHERE ArticuloId = @p0", id);
            foreach (JObject fila in JArray.Parse(o.Value<string>(lista) ?? "[]"))
            {
                fila["ArticuloId"] = id;
                Guardar(t, OptionsQuery.Insert, fila, null);
            }
        }
        o["ArticuloId"] = id;
        return o;
    }

    #endregion

    #region SQL

    private static bool EsProcedimiento(ParamEspecificatios<JObject> p) => p.NameSpaceObj?.EndsWith(".SotoredProc") == true;

    private static string Q(string nombre) => "[" + nombre.Replace("]", "]]") + "]";

    private static string Col(Tabla t, string nombre)
        => Q(t.Columnas.FirstOrDefault(c => c.Equals(nombre, StringComparison.OrdinalIgnoreCase))
             ?? throw new InvalidOperationException($"Columna desconocida en {t.Nombre}: {nombre}"));

    /// <summary>
    /// ParamStr as the client builds it: a WHERE fragment, run as given (CAST(x AS DATE) becomes
    /// date(x)), or a quoted list meaning the key IN that list.
    /// </summary>
    private static string Condicion(string paramStr, Tabla t)
    {
        if (string.IsNullOrWhiteSpace(paramStr)) return null;
        var s = paramStr.Trim();
        if (!s.StartsWith("WHERE ", StringComparison.OrdinalIgnoreCase))
            return $"{Q(t.Key)} IN ({s})";
        return Regex.Replace(s.Substring(6), @"CAST\((.+?) AS DATE\)", "date($1)", RegexOptions.IgnoreCase);
    }

    private Tabla LeerTabla(string nombre)
    {
        var info = Consultar($"PRAGMA table_info({Q(nombre ?? "")})");
        if (info.Count == 0) throw new InvalidOperationException($"No existe la tabla {nombre}");
        var columnas = info.Select(c => c.Value<string>("name")).ToList();
        var key = info.FirstOrDefault(c => c.Value<int>("pk") == 1)?.Value<string>("name") ?? columnas[0];
        return new Tabla(nombre, columnas, key);
    }

    /// <summary>
    /// Insert, Update or Delete of one object by the table's key; answers the row as stored
    /// (Delete: as it was). Update changes only the columns in columnas when given.
    /// </summary>
    private JObject Guardar(Tabla t, OptionsQuery op, JObject o, string columnas)
    {
        var propiedades = o.Properties()
            .Select(p => (Columna: t.Columnas.FirstOrDefault(c => c.Equals(p.Name, StringComparison.OrdinalIgnoreCase)), Valor: (p.Value as JValue)?.Value))
            .Where(p => p.Columna != null).ToList();
        object key = propiedades.FirstOrDefault(p => p.Columna == t.Key).Valor;
        string porKey = $"SELECT * FROM {Q(t.Nombre)} WHERE {Q(t.Key)} = @p0";
        switch (op)
        {
            case OptionsQuery.Insert:
                if (key == null || Convert.ToString(key) == "0")
                    propiedades.RemoveAll(p => p.Columna == t.Key);
                Ejecutar($"INSERT INTO {Q(t.Nombre)} ({string.Join(", ", propiedades.Select(p => Q(p.Columna)))}) "
                       + $"VALUES ({string.Join(", ", propiedades.Select((p, i) => "@p" + i))})",
                         propiedades.Select(p => p.Valor).ToArray());
                if (!propiedades.Any(p => p.Columna == t.Key))
                    key = Consultar("SELECT last_insert_rowid() AS id")[0].Value<long>("id");
                break;
            case OptionsQuery.Update:
                var cambios = propiedades.Where(p => p.Columna != t.Key).ToList();
                if (!string.IsNullOrWhiteSpace(columnas))
                    cambios = cambios.Where(p => columnas.Split(',').Any(c => c.Trim().Equals(p.Columna, StringComparison.OrdinalIgnoreCase))).ToList();
                if (Ejecutar($"UPDATE {Q(t.Nombre)} SET {string.Join(", ", cambios.Select((p, i) => $"{Q(p.Columna)} = @p{i + 1}"))} WHERE {Q(t.Key)} = @p0",
                             cambios.Select(p => p.Valor).Prepend(key).ToArray()) == 0)
                    throw new InvalidOperationException($"No existe el registro {key} en {t.Nombre}");
                break;
            case OptionsQuery.Delete:
                var borrado = Consultar(porKey, key).FirstOrDefault();
                Ejecutar($"DELETE FROM {Q(t.Nombre)} WHERE {Q(t.Key)} = @p0", key);
                return borrado;
            default:
                throw new InvalidOperationException($"Operacion no soportada: {op}");
        }
        return Consultar(porKey, key).FirstOrDefault();
    }

    private SqliteCommand Comando(string sql, object[] valores)
    {
        var cmd = cn.CreateCommand();
        cmd.Transaction = tx;
        cmd.CommandText = sql;
        for (int i = 0; i < valores.Length; i++)
            cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
        return cmd;
    }

    private int Ejecutar(string sql, params object[] valores)
    {
        using var cmd = Comando(sql, valores);
        return cmd.ExecuteNonQuery();
    }

    private List<JObject> Consultar(string sql, params object[] valores)
    {
        using var cmd = Comando(sql, valores);
        using var reader = cmd.ExecuteReader();
        var filas = new List<JObject>();
        while (reader.Read())
        {
            var fila = new JObject();
            for (int i = 0; i < reader.FieldCount; i++)
                fila[reader.GetName(i)] = reader.IsDBNull(i) ? JValue.CreateNull() : JToken.FromObject(reader.GetValue(i));
            filas.Add(fila);
        }
        return filas;
    }

    #endregion
}
