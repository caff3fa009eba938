/*
 * Carries the result of a pin pad payment back to the caller. One constructor handles a successful
 * payment with card and receipt data, and the other handles an error message.
 */
using Renvavex.Domain.Constant;

namespace VelteVan.Application.ViewModels
{
    public class PinPadPaymentResult
    {
        /// <summary>
        /// Sets success to true and leaves errorMessage null.
        /// </summary>
        public PinPadPaymentResult(string cardHash, double amount, TransactionTypeEnum paymentMethod, 
            string cardHolder, string cardNumber, string codigoTransacaoTEF = null, string comprovanteTEF = null, FinancialTransactionModel financialTransactionModel = null)
        {
            this.success = true;
            this.cardHash = cardHash;
            this.amount = amount;
            this.paymentMethod = paymentMethod;
            this.cardHolder = cardHolder;
            this.cardNumber = cardNumber;
            this.comprovanteTEF = comprovanteTEF;
            this.codigoTransacaoTEF = codigoTransacaoTEF;
            this.FinancialTransactionModel = financialTransactionModel;
        }

        /// <summary>
        /// Sets success to false; every card field keeps its default, such as an amount of 0 and
        /// null strings.
        /// </summary>
        public PinPadPaymentResult(string errorMessage)
        {
            this.success = false;
            this.errorMessage = errorMessage;
        }

        public bool success { get; set; }
        public string errorMessage { get; set; }

        /// <summary>
        /// The card fields are get-only, so only the success constructor can set them; success,
        /// errorMessage and the TEF fields stay writable.
        /// </summary>
        public string cardHash { get; }
        public double amount { get; }
        public TransactionTypeEnum paymentMethod { get; }
        public string cardHolder { get; }
        public string cardNumber { get; }
        public string codigoTransacaoTEF { get; set; }
        public string comprovanteTEF { get; set; }
        public FinancialTransactionModel FinancialTransactionModel { get; set; }
    }
}
