using System.Security.Cryptography;
using System.Text;

namespace Tools
{
    public static class Security
    {
        /// <summary>
        /// SHA-256 del texto en UTF-8, en hexadecimal minuscula (asi guarda Passw el ERP).
        /// </summary>
        public static string Encryting(string texto)
            => System.Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(texto ?? string.Empty)));
    }
}
