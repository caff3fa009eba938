using CefSharp.WinForms;
using System.Threading;
using System.Windows.Forms;

namespace VelteVan.Win.netcore.Services
{
    public class BrowserService
    {
        private readonly ChromiumWebBrowser browser;
        public BrowserService(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        public void ShowDevTools()
        {
            browser.ShowDevTools();
        }

        public void SetClipBoardTextValue(string value)
        {
            var thread = new Thread(() =>
            {
                Clipboard.SetText(value);
                Clipboard.GetText();
            });

            // Set the thread to STA COM Apartment before calling Clipboard.Get/SetText();
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }


        public void Reload(bool ignoreCache)
        {
            browser.Reload(ignoreCache);
        }

    }
}
