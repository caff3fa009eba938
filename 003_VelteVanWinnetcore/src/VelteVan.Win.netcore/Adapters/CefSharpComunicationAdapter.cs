/*
 * Lets the application talk to the page in the embedded browser by evaluating JavaScript in it.
 */
using CefSharp.WinForms;
using VelteVan.Application.Adapters;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace VelteVan.Win.netcore.Adapters
{
    public class CefSharpComunicationAdapter : IExternalComunicationAdapter
    {
        private readonly ChromiumWebBrowser browser;

        public CefSharpComunicationAdapter(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }

        public async Task<T> GetValueFromCommand<T>(string commandIn, string CommandOut)
        {
            await browser.EvaluateScriptAsync(commandIn);
            var response = await browser.EvaluateScriptAsync(CommandOut);
            // A null result gives default(T); any other result goes through Convert.ChangeType,
            // which throws if it can't become a T.
            return response.Result == null ? default : (T)Convert.ChangeType(response.Result, typeof(T));
        }

        public Task SenMessage(int messageId, string message)
        {
            // JsonConvert.ToString turns message into a quoted, escaped JavaScript string literal,
            // so quotes or line breaks in it keep the call intact.
            return browser.EvaluateScriptAsync($"showMessage({messageId}, {JsonConvert.ToString(message)})");
        }

        public async Task<bool> ExecuteJavaScript(string script)
        {
            var response = await browser.EvaluateScriptAsync(script);
            // Reports only whether the script ran without error; its value is dropped.
            return response.Success;
        }
    }
}
