using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VelteVan.Win.Tests
{
    /// <summary>
    /// Each test gets a temp folder of its own for its pages. The folder is deleted with everything
    /// in it when the test ends.
    /// </summary>
    public class BrowserFormTests : IDisposable
    {
        /// <summary>
        /// These are the page's service globals, with browserService first. One test expects all 8
        /// to be objects. Another slices browserService off and expects the other 7 to be
        /// undefined.
        /// </summary>
        private const string Services = "['browserService', 'appConfigurationService', 'loggerService', 'paymentService', 'orderService', 'printService', 'rfidService', 'weighingScaleService']";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "VelteVan.Win.Tests." + Guid.NewGuid().ToString("N"));

        public BrowserFormTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Start_HandsTheSettingsPageTheMacAddressRegistersTheServicesAndLoadsTheApp()
        {
            // First throws when no interface other than loopback is up, so this test needs a
            // network interface.
            var mac = NetworkInterface.GetAllNetworkInterfaces()
                .First(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .GetPhysicalAddress().ToString();

            using (var kiosk = new Kiosk())
            {
                // This is read while the kiosk is still on the settings page. The app page's
                // address is expected to be app.html in the same folder.
                var settingsUrl = kiosk.Browser.Address;
                Assert.EndsWith("/pages/settings.html", settingsUrl);
                // This line is written by the app page, so it only appears once the kiosk has left
                // the settings page.
                Kiosk.WaitFor(() => kiosk.ConsoleText.Contains("app: Serviços:"), "the app page");

                Assert.Equal(settingsUrl.Replace("settings.html", "app.html"), kiosk.Browser.Address);
                Assert.Equal("Totem", kiosk.Evaluate("document.title"));
                Assert.Contains($"settings: setConfigTotem({mac})", kiosk.ConsoleText);
                Assert.Equal(mac, kiosk.Evaluate("appConfigurationService.macAddress"));
                Assert.Equal(kiosk.Browser.Address, kiosk.Evaluate("appConfigurationService.urlApp"));
                Assert.Equal(string.Join(",", Enumerable.Repeat("object", 8)), kiosk.Evaluate(Services + ".map(name => typeof this[name]).join()"));
                foreach (var message in new[] { "showMessageInfo(1) Obtendo dados de configuração do Totem.", "showMessageSuccess(1) Dados de configuração obtidos.",
                    "showMessageSuccess(1) Serviço de Log registrado.", "showMessageSuccess(1) Serviço de pagamento registrado.", "showMessageSuccess(1) Serviço de pedidos registrado.",
                    "showMessageSuccess(1) Serviço de impressão registrado.", "showMessageSuccess(1) Serviço de RFID registrado.", "showMessageSuccess(1) Serviço de Balança registrado." })
                {
                    Assert.Contains("settings: " + message, kiosk.ConsoleText);
                }
            }
        }

        [Fact]
        public void Start_WithoutTheTotemsConfiguration_TellsThePageAndRegistersNoServiceUntilALoadGetsIt()
        {
            var settingsPage = Page("settings.html", "function setConfigTotem(mac) { } function getConfigTotem() { }");

            using (var kiosk = new Kiosk(settingsPage))
            {
                // Evaluate answers an object, which is null until the page's script has run, hence
                // Equals rather than a cast.
                Kiosk.WaitFor(() => Equals(true, kiosk.Evaluate("messages.indexOf('error Configurações do totem não encontradas.') >= 0")), "the message");

                Assert.Equal(string.Join(",", Enumerable.Repeat("undefined", 7)), kiosk.Evaluate(Services + ".slice(1).map(name => typeof this[name]).join()"));
                // Without a configuration, the kiosk stays on the settings page.
                Assert.Equal(settingsPage, kiosk.Browser.Address);

                var appUrl = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages", "app.html")).AbsoluteUri;
                // This rewrites the same file, so reloading the same address now yields a
                // configuration.
                Page("settings.html", "function setConfigTotem(mac) { } function getConfigTotem() { return JSON.stringify({ PrintType: 1, UserAgent: 'TT000001', UrlApp: '" + appUrl + "' }); }");
                kiosk.Browser.Reload();
                Kiosk.WaitFor(() => kiosk.ConsoleText.Contains("app: Serviços:"), "the app page");
            }
        }

        [Fact]
        public void Start_AsABrowserSubprocess_EndsWithItsExitCode()
        {
            // Started with a subprocess's --type argument, the program must end by itself with
            // exit code 0 within 20 seconds. On timeout it is killed so it doesn't outlive the
            // test.
            var program = Process.Start(new ProcessStartInfo("mono", "VelteVan.Win.netcore.exe --type=renderer") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false });
            var ended = program.WaitForExit(20000);
            if (!ended)
                program.Kill();

            Assert.True(ended, "the subprocess opened the kiosk");
            Assert.Equal(0, program.ExitCode);
        }

        [Fact]
        public void Start_WhenTheAppCantBeLoaded_ShowsTheErrorPageAfterTheRetries()
        {
            // This file is never created, so every load of the app fails.
            var appUrl = new Uri(Path.Combine(folder, "missing.html")).AbsoluteUri;
            var settingsPage = Page("settings.html", "function setConfigTotem(mac) { } function getConfigTotem() { return JSON.stringify({ PrintType: 1, UserAgent: 'TT000001', UrlApp: '" + appUrl + "' }); }");

            using (var kiosk = new Kiosk(settingsPage))
            {
                var errors = 0;
                string errorText = null;
                // Only failures of the app's address are counted. errorText keeps the last
                // failure's text, which the error page must show.
                kiosk.Browser.LoadError += (s, e) => { errors += e.FailedUrl == appUrl ? 1 : 0; errorText = e.ErrorText; };
                // The wait is 60 seconds, since the retries outlast the default 30.
                Kiosk.WaitFor(() => (kiosk.Evaluate("document.body.textContent") as string ?? "").Contains("Endereço: " + appUrl), "the error page", 60);

                Assert.Equal(6, errors);
                Assert.Contains("Erro: " + errorText, kiosk.Evaluate("document.body.textContent") as string);
            }
        }

        [Fact]
        public void F12_OpensTheDeveloperTools()
        {
            using (var kiosk = new Kiosk(Page("settings.html", "")))
            {
                kiosk.PressKey(0xFFC9); // XK_F12

                // OpenForms is read on the form's UI thread, through Invoke.
                Kiosk.WaitFor(() => (bool)kiosk.Form.Invoke(new Func<bool>(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Any(form => form.Text == "DevTools"))), "DevTools");
            }
        }

        // A settings page of the test's own: its script, and showMessage* functions keeping the messages in `messages`.
        private string Page(string name, string script)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, "<title>" + name + "</title><script>var messages = [];" +
                "function showMessageInfo(id, message) { messages.push('info ' + message); }" +
                "function showMessageSuccess(id, message) { messages.push('success ' + message); }" +
                "function showMessageError(id, message) { messages.push('error ' + message); }" + script + "</script>");
            return new Uri(path).AbsoluteUri;
        }
    }
}
