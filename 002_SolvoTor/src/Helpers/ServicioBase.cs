/*
 * Base for services that need data access. Data is resolved once in the constructor, so
 * AppServices.ServiceProvider must be set before any subclass is created.
 */
using CoreDataAcces.DataAcces;
using Microsoft.Extensions.DependencyInjection;

namespace SolvoTor.Helpers
{
    public abstract class ServicioBase
    {
        protected IGenericDataAcces Data { get; }

        protected ServicioBase()
        {
            Data = AppServices.ServiceProvider
                .GetRequiredService<IGenericDataAcces>();
        }
    }
}
