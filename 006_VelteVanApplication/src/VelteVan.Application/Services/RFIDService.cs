/*
 * Starts one shared smart card reader and sends each non-blank tag it reads to the page by calling
 * setCardValue through the adapter's script channel.
 */
using Renvavex.SmartCard.MiFare.Desktop;
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels.Configuration;
using Microsoft.Extensions.Logging;

namespace VelteVan.Application.Services
{
    public class RFIDService : BaseService
    {
        /// <summary>
        /// Static, so every RFIDService instance shares one reader; only the instance that started
        /// it receives the tags.
        /// </summary>
        private static ISmartCard _smartCard;

        public RFIDService(IExternalComunicationAdapter externalComunicationAdapter,
            AppConfigurationData appConfigurationData, ILogger logger) :
            base(externalComunicationAdapter, appConfigurationData, logger)
        { }

        public void StartCardReader()
        {
            if (_smartCard != null)
                return;

            _smartCard = SmartCardFactory.Create();
            _smartCard.OnCardReaded -= SmartCard_OnCardReaded;
            _smartCard.OnCardReaded += SmartCard_OnCardReaded;
        }

        private void SmartCard_OnCardReaded(object sender, CardData e)
        {
            if (string.IsNullOrWhiteSpace(e.Tag))
                return;

            // Backslashes are escaped before single quotes, so the tag stays inside the quoted
            // script argument.
            var tag = e.Tag.Replace("\\", "\\\\").Replace("'", "\\'");
            externalComunicationAdapter.ExecuteJavaScript("setCardValue('" + tag + "')");
        }
    }
}
