/*
 * Flat record of one approved card transaction. PaymentService fills it with the coupon number,
 * establishment and acquirer codes, card end digits, brand, payment type, amount and UTC creation
 * text.
 */
namespace VelteVan.Application.ViewModels
{
    public class FinancialTransactionModel
    {
        public int NumeroCupom { get; set; }
        public string CodigoEmpresa { get; set; }
        public string CodigoAdquirente { get; set; }
        public int TipoAdquirente { get; set; }
        public double Valor { get; set; }
        public string DataCriacao { get; set; }
        public int Status { get; set; }
        public string FinalCartao { get; set; }
        public int BandeiraCartao { get; set; }
        public int TipoPagamento { get; set; }
        public int Parcelas { get; set; }
    }
}
