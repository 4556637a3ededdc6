// Stand-in for the ERP's Web API, the server behind Settings.ErpWebApiUrl, which is not on these
// machines: the routes of the wire contract over one SQLite database (built from schema.sql and
// seed.sql when missing) and a folder of product images.
ErpWebApi.ErpServidor.Crear(args).Run();
