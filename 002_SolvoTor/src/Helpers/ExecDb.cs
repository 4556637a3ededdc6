/*
 * Gives static access to the data-access service and to a shared logged-in user.
 * AppServices.ServiceProvider must be set before Data is first read.
 */
using CoreDataAcces.DataAcces;
using Microsoft.Extensions.DependencyInjection;

namespace SolvoTor.Helpers
{
    public static class ExecDb
    {
        /// <summary>
        /// Resolved again on every read, not cached.
        /// </summary>
        public static IGenericDataAcces Data
          => AppServices.ServiceProvider.GetRequiredService<IGenericDataAcces>();

        public static CoreEntity.Administracion.Entity.Users UserInit { get; set; }
    }
}
