using System;

namespace CoreTools
{
    public static class SticObject
    {
        /// <summary>
        /// Base de datos de los procedimientos genericos, enviada en DatabasePrincipalName.
        /// </summary>
        public static string DatabaseNameSPGeneric { get; set; }
    }

    /// <summary>
    /// Nombre de la base de datos de una entidad, enviado en DatabaseName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NombreDatabaseAttribute : Attribute
    {
        public string NombreDatabase { get; }

        public NombreDatabaseAttribute(string nombreDatabase)
        {
            NombreDatabase = nombreDatabase;
        }
    }
}
