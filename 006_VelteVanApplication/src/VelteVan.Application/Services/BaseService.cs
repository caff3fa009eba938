/*
 * Shared base for the device and payment services. It holds the communication adapter, the
 * application configuration and the logger that each subclass constructor passes in. Subclasses
 * use these as protected read-only fields and never replace them.
 */
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels.Configuration;
using Microsoft.Extensions.Logging;

namespace VelteVan.Application.Services
{
    public abstract class BaseService
    {
        protected readonly IExternalComunicationAdapter externalComunicationAdapter;
        protected readonly AppConfigurationData appConfigurationData;
        protected readonly ILogger logger;

        public BaseService(IExternalComunicationAdapter externalComunicationAdapter,
            AppConfigurationData appConfigurationData, ILogger logger)
        {
            this.externalComunicationAdapter = externalComunicationAdapter;
            this.appConfigurationData = appConfigurationData;
            this.logger = logger;
        }
    }
}
