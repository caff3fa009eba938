/*
 * Returns a new PcscSmartCard, with its own context, on each call.
 */
namespace Renvavex.SmartCard.MiFare.Desktop
{
    public static class SmartCardFactory
    {
        public static ISmartCard Create()
        {
            return new PcscSmartCard();
        }
    }
}
