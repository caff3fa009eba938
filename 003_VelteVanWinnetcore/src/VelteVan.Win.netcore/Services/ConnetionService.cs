using System.Runtime.InteropServices;

namespace VelteVan.Win.netcore.Services
{
    public class ConnetionService
    {
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Checking the Connection to the internet
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            // Reflects only the local WinINet connection state, not whether a server is reachable.
            // The state flags in Desc are discarded.
            return InternetGetConnectedState(out int Desc, 0);
        }
    }
}
