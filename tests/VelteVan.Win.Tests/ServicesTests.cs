using Newtonsoft.Json.Linq;
using Renvavex.Printing.Tests;
using Renvavex.TEF.SoftwareExpress;
using Serilog;
using Serilog.Core;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VelteVan.Win.Tests
{
    // The kiosk started on a settings page of the tests' own, whose totem's app is the example app page; the program's log
    // is written where Program writes it.
    public class TotemFixture : IDisposable
    {
        public static readonly string ProgramLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CefSharp\\Log\\log.txt");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "VelteVan.Win.Tests." + Guid.NewGuid().ToString("N"));
        private readonly Logger log;

        public TotemFixture() : this("{ PrintType: 1, TicketNote: 'Retire no balcão 3', TickectName: 'Cantina Central', UserAgent: 'K1234' }", true)
        {
        }

        protected TotemFixture(string config, bool programLog)
        {
            Directory.CreateDirectory(folder);
            var settings = Path.Combine(folder, "settings.html");
            var app = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages", "app.html")).AbsoluteUri;
            File.WriteAllText(settings, "<title>settings</title><script>function showMessageInfo() { } function showMessageSuccess() { } function showMessageError() { }" +
                "function setConfigTotem(mac) { } function getConfigTotem() { return JSON.stringify(Object.assign(" + config + ", { UrlApp: '" + app + "' })); }</script>");
            if (programLog)
                log = new LoggerConfiguration().WriteTo.File(ProgramLog, Serilog.Events.LogEventLevel.Verbose, "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}").CreateLogger();
            Kiosk = new Kiosk(new Uri(settings).AbsoluteUri, log);
            Kiosk.WaitFor(() => Kiosk.ConsoleText.Contains("app: Serviços:"), "the app page");
        }

        internal Kiosk Kiosk { get; }

        // The JSON of what an async function of the page with this body answers.
        public string Run(string body)
        {
            var response = Kiosk.Browser.EvaluateScriptAsync("(async () => { " + body + " })().then(JSON.stringify)").Result;
            Assert.True(response.Success, response.Message);
            return (string)response.Result;
        }

        public void Dispose()
        {
            Kiosk.Dispose();
            log?.Dispose();
            Directory.Delete(folder, true);
        }
    }

    public class ServicesTests : IClassFixture<TotemFixture>
    {
        private readonly TotemFixture totem;
        private readonly int start;

        public ServicesTests(TotemFixture totem)
        {
            this.totem = totem;
            start = totem.Kiosk.ConsoleText.Length;
        }

        // What the pages wrote to the console during this test.
        private string PageLog => totem.Kiosk.ConsoleText.Substring(start);

        [Fact]
        public void PinPadPayment_AsksThePasswordOnThePageAndAnswersTheSale()
        {
            var sale = JArray.Parse(totem.Run("keyboardValue = '1234'; var r = await paymentService.pinPadPayment(12.34, 3), t = r.financialTransactionModel;" +
                "return [r.success, r.amount, r.cardNumber, r.comprovanteTEF, t.codigoAdquirente, t.bandeiraCartao, t.codigoEmpresa, t.finalCartao, t.valor, t.tipoPagamento];"));

            foreach (var call in new[] { "showMessage(3) Insira ou passe o cartao", "showKeyBoard(4, 8) Digite a senha", "getKeyboardValue() 1234" })
                Assert.Contains("app: " + call, PageLog);
            Assert.True((bool)sale[0]);
            Assert.Equal(12.34, (double)sale[1]);
            var card = (string)sale[2];
            Assert.Matches(@"^\*{12}\d{4}$", card);
            var nsuAndAuthorisation = (string)sale[4];
            Assert.Contains($"CARTAO {card}\nNSU {nsuAndAuthorisation.Substring(0, 6)} AUT {nsuAndAuthorisation.Substring(6)}", (string)sale[3]);
            Assert.Contains((int)sale[5], new[] { 1, 2, 4, 11 }); // a credit card's brand
            Assert.Matches(@"^\d{15}$", (string)sale[6]);
            Assert.Equal(card.Substring(12), (string)sale[7]);
            Assert.Equal((12.34, 3), ((double)sale[8], (int)sale[9]));
        }

        [Fact]
        public void PinPadPayment_WhenTheCustomerGivesUpThePassword_AsksToTryAgain()
        {
            var sale = totem.Run("keyboardValue = ''; var r = await paymentService.pinPadPayment(10, 2); return [r.success, r.errorMessage];");

            Assert.Contains("app: showKeyBoard(4, 8) Digite a senha", PageLog);
            Assert.Equal("[false,\"Operação finalizada, tente novamente.\"]", sale);
        }

        [Fact]
        public void CancelPayment_CancelsTheSaleOfAnyValue()
        {
            Assert.Equal("[true,true]", totem.Run("return [await paymentService.cancelPayment(1.11, 3, '4711', '2024-05-10 14:30:00'), " +
                "await paymentService.cancelPayment(12.34, 3, '4712', '2024-05-10 14:30:00')];"));
        }

        [Fact]
        public void SaveInFileAsync_KeepsTheRequestAndTheResponseInOrders()
        {
            var id = Guid.NewGuid().ToString("N");
            var request = Path.Combine(Directory.GetCurrentDirectory(), "Orders", $"Request_{id}.txt");
            var response = Path.Combine(Directory.GetCurrentDirectory(), "Orders", $"Response_{id}.txt");
            try
            {
                Assert.Equal("true", totem.Run($"return await orderService.saveInFileAsync('{id}', '{{\"pedido\": 7}}', 'aceito');"));

                Assert.Equal("{\"pedido\": 7}", File.ReadAllText(request));
                Assert.Equal("aceito", File.ReadAllText(response));
            }
            finally
            {
                File.Delete(request);
                File.Delete(response);
            }
        }

        [Fact]
        public void Print_PrintsTheTicketWithTheTotemsNoteAndPlace()
        {
            var pdf = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.print({ id: '0a1b2c3d', documentName: 'ficha-1', " +
                "local: 'Outro lugar', ticketNote: 'Outra nota', produto: 'Pastel', categoria: 'Salgados', valor: 7.5, terminal: 'Totem 3', " +
                "dataVenda: new Date(2026, 2, 4, 12, 0), fichaAtual: 1, totalFichas: 2, orderFriendlyId: 'A-17' });")));

            AssertHolds(pdf.Text, "Cantina Central", "Retire no balcão 3", "A-17", "Pastel", "(Salgados)", "R$7", "Ficha 1/2", "Terminal: Totem 3", "04/03/2026");
            Assert.DoesNotContain("Outro lugar", pdf.Text);
            Assert.DoesNotContain("Outra nota", pdf.Text);
        }

        [Fact]
        public void PrintResumeEletronicInvoiceStringAndImage_PrintOnTheDefaultPrinter()
        {
            var resume = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.printResume({ id: '9f8e7d6c', businessName: 'Lanchonete Sol', " +
                "orderFriendlyId: 'B-42', pointOfSale: 'Totem 5', responsable: 'Ana', customer: 'Carlos', date: new Date(2026, 4, 6, 12, 0), " +
                "details: [{ quantity: 2, productName: 'Suco', value: 6 }] });")));
            AssertHolds(resume.Text, "Lanchonete Sol", "B-42", "2x Suco R$6", "Terminal: Totem 5", "Cliente: Carlos", "06/05/2026");

            var invoice = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.printEletronicInvoice({ clientName: 'Restaurante Bom Prato', " +
                "header: 'CNPJ 00.000.000/0001-00', client: 'CONSUMIDOR', totalValue: 'Total R$ 25,00', numbering: 'NFC-e nº 123', emissionDate: '07/08/2026', " +
                "danfe: 'https://nfce.example/qr?p=3526', key: '3526 0800', protocol: '135260000123456', mustPrintCompleteDANFE: true, " +
                "itens: [{ id: '1', name: 'Feijoada', quantity: 1, value: 25 }] });")));
            AssertHolds(invoice.Text, "Restaurante Bom Prato", "Feijoada", "Total R$ 25,00", "135260000123456");
            Assert.Equal(1, invoice.Images);

            // The app page's own script awaits the printing; nothing else runs in the page until it gets its answer.
            var app = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pages", "app.html");
            var text = PrintedPdf.Print(() => totem.Kiosk.Browser.LoadHtml(File.ReadAllText(app).Replace("</body>",
                "<script>(async () => log('impresso ' + await printService.printString('primeira linha\\nsegunda linha')))();</script></body>")));
            Kiosk.WaitFor(() => PageLog.Contains("app: impresso true"), "the page's answer", 10);
            Assert.Matches("primeira linha\\s*\n\\s*segunda linha", text.Text);
            totem.Kiosk.Browser.Load(new Uri(app).AbsoluteUri);

            var image = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.printImage({ documentName: 'imagem', " +
                "imageToPrint: 'data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAgAAAAECAIAAAA8r+mnAAAAEklEQVR4nGP4z8CAFWEXJUsCAFpeH+EeQoQoAAAAAElFTkSuQmCC' });")));
            Assert.Equal(1, image.Images);
        }

        [Fact]
        public void RemotePrint_SendsEachPrinterItsItemsWithTheTotemAsPointOfSale()
        {
            var folder = Path.Combine(Path.GetTempPath(), "remote-print-" + Guid.NewGuid().ToString("N"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemotePrintServer.exe");
            var server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{folder}\"") { RedirectStandardOutput = true, UseShellExecute = false });
            try
            {
                Assert.Equal("listening", server.StandardOutput.ReadLine());

                Assert.Equal("true", totem.Run($"return await printService.remotePrint('http://127.0.0.1:{port}', {{ businessName: 'Loja', orderFriendlyId: 'A-42', " +
                    "date: new Date(), details: [{ productName: 'Pastel', quantity: 2, value: 7.5, printerName: 'COZINHA' }, " +
                    "{ productName: 'Chopp', quantity: 1, value: 12, printerName: 'BAR' }, { productName: 'Agua', quantity: 1, value: 4 }] });"));

                var requests = Directory.GetFiles(folder).Select(file => JObject.Parse(File.ReadAllText(file))).OrderBy(request => (string)request["printerName"]).ToList();
                Assert.Equal(new[] { "BAR", "COZINHA" }, requests.Select(request => (string)request["printerName"]));
                var bodies = requests.Select(request => JObject.Parse((string)request["body"])).ToList();
                Assert.Equal(new[] { "Chopp", "Pastel" }, bodies.Select(body => (string)body["details"].Single()["productName"]));
                Assert.All(bodies, body => Assert.Equal("K1234", (string)body["pointOfSale"]));
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        // RFIDService keeps its reader in a static field: the first call in the process makes the one reader.
        [Fact]
        public void StartCardReader_HandsThePageEachCardOnce()
        {
            var card = Path.Combine(Path.GetTempPath(), "card-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("WINSCARD_STANDIN_CARD", card);
            try
            {
                totem.Run("await rfidService.startCardReader(); await rfidService.startCardReader();");

                Present(card, "04A1B2C3D4E5F6");
                Kiosk.WaitFor(() => PageLog.Contains("app: setCardValue 04A1B2C3D4E5F6"), "the first card");
                File.Delete(card);
                Thread.Sleep(200); // the reader sees the card taken away
                Present(card, "04FFEEDDCCBBAA");
                Kiosk.WaitFor(() => PageLog.Contains("app: setCardValue 04FFEEDDCCBBAA"), "the second card");

                Assert.Single(Regex.Matches(PageLog, "setCardValue 04A1B2C3D4E5F6").Cast<Match>());
            }
            finally
            {
                File.Delete(card);
            }
        }

        [Fact]
        public void BrowserService_CopiesToTheClipboardShowsTheDevToolsAndReloadsThePage()
        {
            var text = "copiado " + Guid.NewGuid().ToString("N");
            totem.Run($"await browserService.setClipBoardTextValue('{text}');");
            // Mono answers a clipboard read from another thread through the X server, and at times too late: read again.
            string copied = null;
            Kiosk.WaitFor(() =>
            {
                var reader = new Thread(() => copied = Clipboard.GetText());
                reader.SetApartmentState(ApartmentState.STA);
                reader.Start();
                reader.Join();
                return copied == text;
            }, "the copied text on the clipboard");
            Assert.Contains("text", totem.Run("try { await browserService.setClipBoardTextValue(null); return 'copiado'; } catch (e) { return e; }"));

            Func<int> devTools = () => (int)totem.Kiosk.Form.Invoke(new Func<int>(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().Count(form => form.Text == "DevTools")));
            var before = devTools();
            totem.Run("await browserService.showDevTools();");
            Kiosk.WaitFor(() => devTools() == before + 1, "DevTools");

            totem.Run("globalThis.beforeReload = true; await browserService.reload(true);");
            Kiosk.WaitFor(() => PageLog.Contains("app: Serviços:"), "the page loaded again");
            Assert.Equal("undefined", totem.Kiosk.Evaluate("typeof beforeReload"));
        }

        [Fact]
        public void LoggerService_WritesThePagesLinesInTheProgramsLog()
        {
            var line = "linha da página " + Guid.NewGuid().ToString("N");

            totem.Run($"await loggerService.logInformation('{line}'); await loggerService.logError('{line} com erro');");

            Kiosk.WaitFor(() =>
            {
                using (var reader = new StreamReader(new FileStream(TotemFixture.ProgramLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    var log = reader.ReadToEnd();
                    return log.Contains($"[INF] {line}{Environment.NewLine}") && log.Contains($"[ERR] {line} com erro{Environment.NewLine}");
                }
            }, "the page's lines in the program's log");
        }

        [Fact]
        public void AppConfigurationService_AnswersTheSiTefTerminalOfTheConfiguredUserAgent()
        {
            Assert.Equal("\"KZ000234\"", totem.Run("return await appConfigurationService.getSoftwareExpressUserAgent();"));
        }

        private static void Present(string card, string uid)
        {
            File.WriteAllText(card + ".tmp", uid);
            File.Move(card + ".tmp", card);
        }

        private static void AssertHolds(string text, params string[] expected)
        {
            foreach (var e in expected)
                Assert.Contains(e, text);
        }
    }

    // A totem that doesn't print, its user agent starting with a digit.
    public class AnotherTotemFixture : TotemFixture
    {
        public AnotherTotemFixture() : base(AfterSiTefConfigured("{ PrintType: 3, UserAgent: '1234' }"), false)
        {
        }

        // The payment service's registration asks for the SiTef terminal (ConfigIntegration) and fails with such a user agent,
        // unless SiTef was configured before in this process, as by a kiosk started earlier.
        private static string AfterSiTefConfigured(string config)
        {
            if (!IntegracaoSoftwareExpress.Configurado)
                new TotemFixture().Dispose();
            return config;
        }
    }

    public class AnotherTotemsServicesTests : IClassFixture<AnotherTotemFixture>
    {
        private readonly AnotherTotemFixture totem;

        public AnotherTotemsServicesTests(AnotherTotemFixture totem)
        {
            this.totem = totem;
        }

        [Fact]
        public void PrintAndPrintResume_WhenTheTotemDoesNotPrint_PrintNothingAndAnswerTrue()
        {
            var pdf = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.print({ id: '0a1b2c3d', documentName: 'ficha-2', produto: 'Pastel', valor: 7.5 });")), 0);
            Assert.Equal(0, pdf.Files);

            pdf = PrintedPdf.Print(() => Assert.Equal("true", totem.Run("return await printService.printResume({ id: '9f8e7d6c', businessName: 'Lanchonete Sol', details: [] });")), 0);
            Assert.Equal(0, pdf.Files);
        }

        [Fact]
        public void AppConfigurationService_WithAUserAgentStartingWithADigit_Throws()
        {
            Assert.Equal("\"UserAgent gerado em formato incorreto.\"", totem.Run("try { await appConfigurationService.getSoftwareExpressUserAgent(); } catch (e) { return e; }"));
        }
    }
}
