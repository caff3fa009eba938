using System.Globalization;

namespace Renvavex.TEF.Linx
{
    /// <summary>
    /// Conversão dos campos texto da DLL (preenchidos com zeros, espaços ou '\0'), com valor padrão quando não convertem.
    /// </summary>
    public static class Conversor
    {
        /// <summary>
        /// Trims spaces and '\0' because fixed native buffers keep their padding; null, empty or
        /// unparsable text returns padrao.
        /// </summary>
        public static int ToIntDef(string valor, int padrao = 0)
        {
            return int.TryParse(valor?.Trim(' ', '\0'), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : padrao;
        }

        public static decimal ToDecimalDef(string valor, decimal padrao = 0m)
        {
            // Invariant culture, so '.' is the decimal point.
            return decimal.TryParse(valor?.Trim(' ', '\0'), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal d) ? d : padrao;
        }
    }
}
