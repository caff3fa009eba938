/*
 * Runs card payments and cancellations through the IntegracaoSoftwareExpress TEF integration. Each
 * payment or cancellation builds a fresh integration object, configures the integration from
 * AppConfigurationData if it is not yet configured, subscribes the two event handlers, and then
 * calls the sale or cancel operation. The handlers pass integration notifications to the adapter
 * as messages and turn input requests into an on-screen keyboard prompt, blocking until the
 * adapter answers. A successful sale is confirmed, and its card and authorization data are read
 * back from the same integration object into a PinPadPaymentResult.
 */
using Renvavex.Domain.Constant;
using Renvavex.TEF.SoftwareExpress;
using VelteVan.Application.Adapters;
using VelteVan.Application.ViewModels;
using VelteVan.Application.ViewModels.Configuration;
using Microsoft.Extensions.Logging;
using System;

namespace VelteVan.Application.Services
{
    public class PaymentService : BaseService
    {
        /// <summary>
        /// Replaced by a new instance at the start of every payment or cancellation.
        /// GetSoftwareExpressResponse reads the sale data from whichever instance is current, so
        /// payment calls on one service must not overlap.
        /// </summary>
        private IntegracaoSoftwareExpress _integracaoSoftwareExpress;

        public PaymentService(IExternalComunicationAdapter externalComunicationAdapter, AppConfigurationData appConfigurationData, ILogger logger) : base(externalComunicationAdapter, appConfigurationData, logger)
        {
            _integracaoSoftwareExpress = new IntegracaoSoftwareExpress();
        }

        public PinPadPaymentResult PinPadPayment(double value, TransactionTypeEnum typePayment)
        {
            _integracaoSoftwareExpress = new IntegracaoSoftwareExpress();

            string ret = string.Empty;

            // When the integration's static Configurado flag is already set, nothing is configured
            // again (see ConfigIntegration).
            if (this.ConfigIntegration())
            {
                _integracaoSoftwareExpress.NotificationReceived += IntegracaoSoftwareExpress_NotificationReceived;
                _integracaoSoftwareExpress.InputReceived += IntegracaoSoftwareExpress_InputReceived;

                var paymentDate = DateTime.Now;
                // The coupon number is the hash of a random GUID, so it is an int that can be
                // negative. It is sent as text to Venda and ConfirmarVenda and stored as an int in
                // the transaction model.
                var couponNumber = Guid.NewGuid().ToString().GetHashCode();

                // Venda returns 0 on success. A result of -5 maps to a no-connection message, and
                // any other code maps to a generic try-again message.
                int result = _integracaoSoftwareExpress.Venda(typePayment, value, couponNumber.ToString(), paymentDate, this.appConfigurationData.UserAgent);

                if (result == 0)
                {
                    // The sale is confirmed with the same coupon text and date that were passed to
                    // Venda, before the card data is read back.
                    _integracaoSoftwareExpress.ConfirmarVenda(couponNumber.ToString(), paymentDate);
                    return this.GetSoftwareExpressResponse(value, paymentDate, couponNumber);
                }
                else if (result == -5)
                {
                    ret = "Sem conexão com servidor TEF.";
                }
                else
                {
                    ret = "Operação finalizada, tente novamente.";
                }
            }
            else
            {
                ret = "Servidor TEF não configurado.";
            }

            // Every failure path ends here, returning a result with success set to false and only
            // errorMessage filled in.
            return new PinPadPaymentResult(ret);
        }

        /// <summary>
        /// paymentDate is parsed with DateTime.Parse under the current culture. A value that
        /// culture cannot parse throws before ValorACancelar is applied to anything and before
        /// configuration runs.
        /// </summary>
        public bool CancelPayment(double value, TransactionTypeEnum typePayment, string couponNumber, string paymentDate)
        {
            _integracaoSoftwareExpress = new IntegracaoSoftwareExpress();
            _integracaoSoftwareExpress.ValorACancelar = value;
            _integracaoSoftwareExpress.DataTransacao = DateTime.Parse(paymentDate);
            _integracaoSoftwareExpress.NotificationReceived += IntegracaoSoftwareExpress_NotificationReceived;
            _integracaoSoftwareExpress.InputReceived += IntegracaoSoftwareExpress_InputReceived;

            // The && short-circuits, so CancelarVenda is not called when configuration fails.
            // Otherwise only a return code of 0 counts as success.
            return ConfigIntegration() && _integracaoSoftwareExpress.CancelarVenda(typePayment, value, couponNumber, DateTime.Parse(paymentDate), appConfigurationData.UserAgent) == 0;
        }

        /// <summary>
        /// While the static Configurado flag is set, this returns true without configuring the
        /// current instance. Otherwise it reads the address, store code, user agent and CNPJ from
        /// AppConfigurationData; the user-agent conversion can throw for a malformed UserAgent.
        /// </summary>
        public bool ConfigIntegration()
        {
            if (!IntegracaoSoftwareExpress.Configurado)
            {
                var enderecoServidor = appConfigurationData.GettSoftwareExpressAddress();
                var codigoLoja = appConfigurationData.GetSoftwareExpressStoreCode();
                var userAgent = appConfigurationData.GetSoftwareExpressUserAgent();
                var cnpj = appConfigurationData.GettSoftwareExpressCNPJ();

                // The result of Configura is returned unchanged. In PinPadPayment, a false result
                // leads to the TEF-server-not-configured message.
                return _integracaoSoftwareExpress.Configura(enderecoServidor, codigoLoja, userAgent, cnpj);
            }

            return true;
        }

        #region Softwareexpress events
        /// <summary>
        /// Builds a showKeyBoard script call from the event's Minimo, Maximo and prompt text, then
        /// reads the typed value back through getKeyboardValue() and stores it in Resultado.
        /// </summary>
        private void IntegracaoSoftwareExpress_InputReceived(object sender, EventArgs e)
        {
            if (e is SitefAPIInputEventArgs)
            {
                var sitefEvent = e as SitefAPIInputEventArgs;

                string msg = sitefEvent.Mensagem;
                var minSize = sitefEvent.Minimo;
                var maxSize = sitefEvent.Maximo;

                if (!string.IsNullOrWhiteSpace(msg))
                {
                    // Line breaks become spaces because the prompt is placed inside a
                    // single-quoted JavaScript string literal.
                    msg = msg.Replace('\n', ' ').Replace('\r', ' ');
                    // Backslashes are doubled before quotes are escaped, so the backslash added
                    // for each quote is not doubled again. For example, it's becomes it\'s in the
                    // script.
                    msg = msg.Replace("\\", "\\\\").Replace("'", "\\'");
                }

                var showKeyboard = $"showKeyBoard({minSize}, {maxSize}, '{msg}');";
                var getKeyboardValue = "getKeyboardValue()";

                // .Result blocks the thread that raised the event until the adapter returns the
                // keyboard value.
                var ret = this.externalComunicationAdapter.GetValueFromCommand<string>(showKeyboard, getKeyboardValue).Result;

                // An empty answer goes back to the integration as null rather than as an empty
                // string.
                if (!string.IsNullOrEmpty(ret))
                    sitefEvent.Resultado = ret;
                else
                    sitefEvent.Resultado = null;
            }
        }

        /// <summary>
        /// Forwards a notification to the adapter, using the event's Comando as the message id and
        /// waiting synchronously for delivery.
        /// </summary>
        private void IntegracaoSoftwareExpress_NotificationReceived(object sender, EventArgs e)
        {
            if (e is SitefAPIEventArgs)
            {
                var sitefEvent = e as SitefAPIEventArgs;

                var message = sitefEvent.Mensagem;
                var messageId = sitefEvent.Comando;

                // Blank or whitespace-only messages are dropped without reaching the adapter.
                if (string.IsNullOrWhiteSpace(message))
                    return;

                this.externalComunicationAdapter.SenMessage(messageId, message).Wait();
            }
        }

        /// <summary>
        /// Builds the success result from the card, NSU, authorization and receipt properties that
        /// the sale just made left on the current integration instance.
        /// </summary>
        private PinPadPaymentResult GetSoftwareExpressResponse(double amount, DateTime dataVenda, int numeroCupom)
        {
            var cartaoCompleto = _integracaoSoftwareExpress.CartaoCompleto;
            var finalCartao = _integracaoSoftwareExpress.FinalCartao;
            var nsu = _integracaoSoftwareExpress.NSUFinanceira;
            var codAuto = _integracaoSoftwareExpress.CodigoAutorizacao;
            var codigoEstabelecimento = _integracaoSoftwareExpress.CodigoEstabelecimento;
            var comprovanteTEF = _integracaoSoftwareExpress.ComprovanteCliente;
            var bandeira = _integracaoSoftwareExpress.Bandeira;

            // CodigoAdquirente joins the NSU and the authorization code as strings. Installments
            // and status are fixed at 1, and the sale time is converted to UTC and written in the
            // "u" sortable format.
            var transacao = new FinancialTransactionModel
            {
                CodigoEmpresa = codigoEstabelecimento,
                BandeiraCartao = (int)bandeira,
                CodigoAdquirente = nsu + codAuto,
                DataCriacao = dataVenda.ToUniversalTime().ToString("u"),
                FinalCartao = finalCartao,
                Parcelas = 1,
                Status = 1,
                TipoAdquirente = TipoAdquirencia(codigoEstabelecimento),
                TipoPagamento = (int)_integracaoSoftwareExpress.TipoTransacao,
                Valor = amount,
                NumeroCupom = numeroCupom
            };

            // The full card number goes in as cardNumber and the customer receipt as
            // comprovanteTEF. cardHash and codigoTransacaoTEF stay null, and cardHolder is empty.
            return new PinPadPaymentResult(null, amount, _integracaoSoftwareExpress.TipoTransacao, string.Empty, cartaoCompleto, null, comprovanteTEF, transacao);
        }

        /// <summary>
        /// Returns acquirer type 3 for one exact establishment code and 1 for every other value,
        /// including null.
        /// </summary>
        private static int TipoAdquirencia(string codigoEmpresaELoja)
        {
            return codigoEmpresaELoja == "T33362544360846" ? 3 : 1;
        }
        #endregion
    }
}
