namespace Renvavex.Domain.Constant
{
    /// <summary>Card payment types; each value is the CliSiTef function code that starts that sale.</summary>
    public enum TransactionTypeEnum
    {
        Debito = 2,
        Credito = 3
    }
}
