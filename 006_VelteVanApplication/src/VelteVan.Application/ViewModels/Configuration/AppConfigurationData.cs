/*
 * Holds the application's print, store and credential settings along with the print-mode enum.
 * From these settings it derives the address, store code, user agent and CNPJ that PaymentService
 * passes to the TEF integration.
 */
using System;
using System.Linq;

namespace VelteVan.Application.ViewModels.Configuration
{
    public enum PrintType
    {
        Ticket = 1,
        OrderResume = 2,
        DontPrint = 3
    }

    public sealed class AppConfigurationData
    {
        /// <summary>
        /// Private, so code outside the class must use the full constructor.
        /// </summary>
        private AppConfigurationData()
        { }

        public AppConfigurationData(PrintType printType, string ticketNote, string tickectName,
            bool printQRCodeTicket, string cNPJ, string userAgent, string urlApp, string equipamentId,
            string token, string storeCode, string addressLocalServer, string softExpressStoreCode = "", string softExpressCnpj = "")
        {
            this.PrintType = printType;
            this.TicketNote = ticketNote;
            this.TickectName = tickectName;
            this.PrintQRCodeTicket = printQRCodeTicket;
            this.CNPJ = cNPJ;
            this.UserAgent = userAgent;
            this.UrlApp = urlApp;
            this.EquipamentId = equipamentId;
            this.Token = token;
            this.StoreCode = storeCode;
            this.AddressLocalServer = addressLocalServer;
            this.SoftExpressStoreCode = softExpressStoreCode;
            this.SoftExpressCnpj = softExpressCnpj;
        }

        public PrintType PrintType { get; set; }
        public string TicketNote { get; set; }
        public string TickectName { get; set; }
        public bool PrintQRCodeTicket { get; set; }
        public string CNPJ { get; set; }
        public string UserAgent { get; set; }
        public string UrlApp { get; set; }
        public string EquipamentId { get; set; }
        public string Token { get; set; }
        public string MacAddress { get; set; }
        public string StoreCode { get; set; }
        public string AddressLocalServer { get; set; }
        public string SoftExpressStoreCode { get; set; }
        public string SoftExpressCnpj { get; set; }

        public AppConfigurationData Get() { return this; }

        /// <summary>
        /// Always returns the loopback address, so the TEF server is expected on the local machine.
        /// </summary>
        public string GettSoftwareExpressAddress()
        {
            return "127.0.0.1";
        }

        /// <summary>
        /// Makes an eight-character code from UserAgent. The first two characters form the prefix,
        /// with the second replaced by Z unless both are letters, and the rest is left-padded with
        /// zeros to six characters. For example, "AB12" gives "AB000012" and "A123" gives
        /// "AZ000023".
        /// </summary>
        public string GetSoftwareExpressUserAgent()
        {
            // UserAgent must start with a letter and have at least two characters. A null or empty
            // value fails at the indexing before this check, and a one-character value fails at
            // the Substring call.
            if (!char.IsLetter(UserAgent[0]))
                throw new Exception("UserAgent gerado em formato incorreto.");

            var prefix = "";
            var number = UserAgent.Substring(2, UserAgent.Length - 2).PadLeft(6, '0');
            var firstChars = UserAgent.Substring(0, 2);

            if (firstChars.ToList().All(caracter => char.IsLetter(caracter)))
                prefix = firstChars;
            else
                prefix = firstChars.Substring(0, 1) + "Z";

            var useragent = prefix + number;
            // Only the first eight characters are kept, so digits beyond six are cut: "AB1234567"
            // gives "AB123456".
            return useragent.Substring(0, 8);
        }

        /// <summary>
        /// Falls back to a fixed default code when SoftExpressStoreCode is blank.
        /// </summary>
        public string GetSoftwareExpressStoreCode()
        {
            if (!string.IsNullOrWhiteSpace(this.SoftExpressStoreCode))
                return this.SoftExpressStoreCode;

            return "RENVAVEX0001";
        }

        /// <summary>
        /// Falls back to a fixed default when SoftExpressCnpj is blank, which is also the result of
        /// the constructor's empty default for that parameter.
        /// </summary>
        public string GettSoftwareExpressCNPJ()
        {
            if (!string.IsNullOrWhiteSpace(this.SoftExpressCnpj))
                return this.SoftExpressCnpj;

            return "00000000000000";
        }
    }
}
