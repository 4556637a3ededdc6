/*
 * Logs a user in by looking up the user name and checking the stored password. Each failure is
 * thrown as an exception whose message carries a code, and success returns the matching user.
 */
using System;
using System.Threading.Tasks;
using CoreEntity.Administracion.Entity;
using Tools;

namespace SolvoTor.Helpers
{
    public class VerifycateAccesCodePassKeyServices : ServicioBase
    {
        public static async Task<Users> UserLogIn(
          
            string CodAccessKey,
            string PasswAccesKey)
        {
            Users _user = new Users();

            try
            {
                 // Uses the static ExecDb.Data, not the inherited Data property, because the
                 // method is static.
                 _user = await ExecDb.Data.QueryOneExpr<Users>(x => x.Usuario == CodAccessKey);

                // A missing row or an id of 0 both count as not found.
                if (_user == null || _user.Idusuario == 0)
                    throw new Exception("ERR-404 NOT FOUND");

                // Checked in order: a user with no CodigoUser is rejected before the password is
                // compared with the Security.Encryting result of the input.
                if (string.IsNullOrEmpty(_user.CodigoUser))
                    throw new Exception("ERR-401 NOT REGISTRED");

                else if (Security.Encryting(PasswAccesKey) != _user.Passw)
                    throw new Exception("ERR-402 ACCES DENIED");
            }
            catch (Exception)
            {
                _user = null;
                throw;
            }

            return _user;
        }
    }
}
