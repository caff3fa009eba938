using CefSharp.WinForms;
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace VelteVan.Win.netcore.Services
{
    /// <summary>
    /// Exposed to JavaScript as browserService. Bound calls arrive on CefSharp threads, not the UI
    /// thread.
    /// </summary>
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
            Exception error = null;
            // Clipboard access needs an STA thread, so a dedicated one is started and joined. Its
            // exception is rethrown with its original stack.
            var thread = new Thread(() =>
            {
                try
                {
                    Clipboard.SetText(value);
                    Clipboard.GetText();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });

            // Set the thread to STA COM Apartment before calling Clipboard.Get/SetText();
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }


        public void Reload(bool ignoreCache)
        {
            browser.Reload(ignoreCache);
        }

    }
}
