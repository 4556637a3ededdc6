-- Stand-in for the ERP's database: the tables and the view the app reads.
CREATE TABLE Users (Idusuario INTEGER PRIMARY KEY, Usuario TEXT NOT NULL, CodigoUser TEXT, Passw TEXT);
CREATE TABLE Grupos (GrupoId INTEGER PRIMARY KEY, GrupoName TEXT NOT NULL, GrupoDesc TEXT, Activo INTEGER NOT NULL DEFAULT 1);
CREATE TABLE Umd (UmdId INTEGER PRIMARY KEY, UmdName TEXT NOT NULL, Activo INTEGER NOT NULL DEFAULT 1);
CREATE TABLE ClasificacionTipo (TipoClasificacionId INTEGER PRIMARY KEY, TipoCalsificacion TEXT NOT NULL, Activo INTEGER NOT NULL DEFAULT 1);
CREATE TABLE Clasificaciones (ClasificacionId INTEGER PRIMARY KEY, TipoClasificacionId INTEGER NOT NULL REFERENCES ClasificacionTipo,
    Clasificacion TEXT NOT NULL, ReferenciaNum INTEGER NOT NULL DEFAULT 0, Activo INTEGER NOT NULL DEFAULT 1);
CREATE TABLE Articulos (ArticuloId INTEGER PRIMARY KEY, CodProdt TEXT NOT NULL UNIQUE, NombreCorto TEXT NOT NULL, Descripcion TEXT,
    GrupoId INTEGER REFERENCES Grupos, UmdId INTEGER REFERENCES Umd, CostoUltimo NUMERIC NOT NULL DEFAULT 0, Impuesto NUMERIC NOT NULL DEFAULT 0,
    Margen NUMERIC NOT NULL DEFAULT 0, MargenMinimo NUMERIC NOT NULL DEFAULT 0, PrecioVenta NUMERIC NOT NULL DEFAULT 0,
    Activo INTEGER NOT NULL DEFAULT 1, ImageName TEXT, FechaCreacion TEXT);
CREATE TABLE ArticulosUmd (ArticuloId INTEGER NOT NULL REFERENCES Articulos, UmdId INTEGER NOT NULL REFERENCES Umd,
    Factor NUMERIC NOT NULL DEFAULT 1, PrecioVenta NUMERIC NOT NULL DEFAULT 0, PRIMARY KEY (ArticuloId, UmdId));
CREATE TABLE ArticulosClasificacion (ArticuloId INTEGER NOT NULL REFERENCES Articulos, TipoClasificacionId INTEGER NOT NULL,
    ClasificacionId INTEGER NOT NULL REFERENCES Clasificaciones, Activo INTEGER NOT NULL DEFAULT 1, PRIMARY KEY (ArticuloId, TipoClasificacionId));
CREATE VIEW ArticulosUmdView AS
    SELECT au.ArticuloId, au.UmdId, u.UmdName AS UmdConv, au.Factor, a.CostoUltimo * au.Factor AS CostoTotal, au.PrecioVenta
    FROM ArticulosUmd au JOIN Umd u ON u.UmdId = au.UmdId JOIN Articulos a ON a.ArticuloId = au.ArticuloId;
