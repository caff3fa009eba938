namespace Renvavex.Domain.Constant
{
    /// <summary>Bandeiras de cartão como o SiTef as codifica (TipoCampo 132).</summary>
    public enum CardBrandEnum
    {
        Outros = 0,
        Visa = 1,
        Mastercard = 2,
        AmericanExpress = 4,
        Jcb = 11,
        Maestro = 20001,
        VisaElectron = 20002
    }
}
