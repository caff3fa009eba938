namespace Renvavex.Domain.Constant
{
    /// <summary>Tipos de pagamento com cartão; cada valor é o código da função do CliSiTef que inicia essa venda.</summary>
    public enum TransactionTypeEnum
    {
        Debito = 2,
        Credito = 3
    }
}
