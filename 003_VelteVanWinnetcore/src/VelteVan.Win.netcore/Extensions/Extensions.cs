/*
 * Helpers for a Windows Forms program hosting a ChromiumWebBrowser: running work on the UI thread,
 * and calling the page's message functions and command-then-callback pairs.
 */
using CefSharp.WinForms;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VelteVan.Win.netcore.Extensions
{
    public static class Extensions
    {
        public static void InvokeOnUiThreadIfRequired(this Control control, Action action)
        {
            // Off the UI thread, the action is queued with BeginInvoke and this method returns
            // before it runs; on the UI thread, it runs at once.
            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The message is passed as an escaped JSON string literal and type as a bare number, as in
        /// the two methods below.
        /// </summary>
        public static Task ShowMessageInfoAsync(this ChromiumWebBrowser browser, int type, string message)
        {
            return browser.EvaluateScriptAsync($"showMessageInfo({type}, {JsonConvert.ToString(message)})");
        }

        public static Task ShowMessageSuccessAsync(this ChromiumWebBrowser browser, int type, string message)
        {
            return browser.EvaluateScriptAsync($"showMessageSuccess({type}, {JsonConvert.ToString(message)})");
        }

        public static Task ShowMessageErrorAsync(this ChromiumWebBrowser browser, int type, string message)
        {
            return browser.EvaluateScriptAsync($"showMessageError({type}, {JsonConvert.ToString(message)})");
        }

        // Runs command, then callback, whose answer is the JSON of a T (null when there is none).
        public static async Task<T> ExecuteCallbackJavaScriptAsync<T>(this ChromiumWebBrowser browser, string command, string callback)
        {
            await browser.EvaluateScriptAsync(command);
            var response = await browser.EvaluateScriptAsync(callback);
            // A result that is not a string counts as no answer and gives default.
            var json = response.Result as string;
            // AllowNonPublicDefaultConstructor lets Json.NET build a T whose parameterless
            // constructor is not public.
            return string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json,
                new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor });
        }
    }
}
