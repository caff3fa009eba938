/*
 * Opens a weighing scale on a named port and sends each weight reading to the console, to the
 * page's console log and to the page's setWeight function.
 */
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace VelteVan.Application.Services
{
    public class WeighingScaleService : BaseService
    {
        public WeighingScaleService(IExternalComunicationAdapter externalComunicationAdapter, AppConfigurationData appConfigurationData, ILogger logger) : base(externalComunicationAdapter, appConfigurationData, logger)
        {
        }

        /// <summary>
        /// Each call creates a new scale object from the factory. The service keeps no reference to
        /// it, and the -= only guards against attaching the handler twice.
        /// </summary>
        public void GetValueFromWighingScale(string portName)
        {
            var scale = Renvavex.WeighingScale.WeighingScaleFactory.Create(portName);
            scale.OnWeigthReaded -= WeighingScale_OnWeigthReaded;
            scale.OnWeigthReaded += WeighingScale_OnWeigthReaded;
        }

        private void WeighingScale_OnWeigthReaded(object sender, Renvavex.WeighingScale.WeightData e)
        {
            Console.WriteLine(e.Value);
            // The script calls are not awaited, so their results and failures are not observed
            // here.
            this.externalComunicationAdapter.ExecuteJavaScript($"console.log('peso: '+{e.Value})");
            this.externalComunicationAdapter.ExecuteJavaScript($"setWeight({e.Value})");
        }
    }
}
