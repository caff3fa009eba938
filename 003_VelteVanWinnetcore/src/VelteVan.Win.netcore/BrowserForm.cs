using CefSharp;
using CefSharp.WinForms;
using VelteVan.Application.Adapters;
using VelteVan.Application.Services;
using VelteVan.Application.ViewModels.Configuration;
using VelteVan.Win.netcore.Adapters;
using VelteVan.Win.netcore.AntiCorruption.Interfaces;
using VelteVan.Win.netcore.Controls;
using VelteVan.Win.netcore.Extensions;
using VelteVan.Win.netcore.KeybordIntercept;
using VelteVan.Win.netcore.Models;
using VelteVan.Win.netcore.Renders;
using VelteVan.Win.netcore.Services;
using Microsoft.Extensions.Logging;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VelteVan.Win.netcore
{
    /// <summary>
    /// Main window that hosts one Chromium browser. It opens the settings site, binds .NET services
    /// into JavaScript, and only then loads the app URL returned by the configuration.
    /// </summary>
    public class BrowserForm : Form
    {
        /// <summary>
        /// Message type sent with every progress, success and error message shown during the
        /// startup handshake.
        /// </summary>
        private const int HandShakeMessageType = 1;
        /// <summary>
        /// 123 (0x7B) is the Windows virtual-key code for F12.
        /// </summary>
        private const int VirtualKeyF12 = 123;

        private readonly GlobalKeyboardHook _globalKeyboardHook;

        private readonly ChromiumWebBrowser browser;
        private readonly ILogger<BrowserForm> logger;
        private readonly AppConfig appConfig;
        private readonly IRemotePrintServiceAdapter remotePrintServiceAdapter;

        private string appUrl;
        private int countError;

        private IContainer components;
        private ToolStripContainer toolStripContainer;
        private ToolStrip toolStripFooter;
        private ToolStripLabel toolStripNoConncetionLabel;

        public BrowserForm(
            ILogger<BrowserForm> logger,
            AppConfig appConfig,
            IRemotePrintServiceAdapter remotePrintServiceAdapter)
        {
            this.logger = logger;
            this.logger.LogInformation("Iniciou");
            this.appConfig = appConfig;
            this.remotePrintServiceAdapter = remotePrintServiceAdapter;

            InitializeComponent();


            // The global hook sees F12 even while the browser control holds keyboard focus.
            _globalKeyboardHook = new GlobalKeyboardHook();
            _globalKeyboardHook.KeyboardPressed += OnKeyPressed;

            Text = "BradeFen";

            // The browser starts on the settings site. The app URL is loaded only after
            // configuration and service registration succeed.
            browser = new ChromiumWebBrowser(appConfig.SettingsSiteUrl);
            browser.BrowserSettings.JavascriptAccessClipboard = CefState.Enabled;
            browser.BrowserSettings.JavascriptDomPaste = CefState.Enabled;

            toolStripContainer.ContentPanel.Controls.Add(browser);

            browser.IsBrowserInitializedChanged += OnIsBrowserInitializedChanged;
            browser.LoadingStateChanged += OnLoadingStateChanged;
            browser.MenuHandler = new CustomMenuHandler();
            browser.FrameLoadEnd += Browser_FrameLoadEnd;
            browser.LoadError += OnLoadingError;

            NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;

            var hasConncetion = ConnetionService.IsConnectedToInternet();
            toolStripFooter.Renderer = new ToolStripFooterRender();
            ShowOrHideConnetionMessage(hasConncetion);
        }

        private void OnKeyPressed(object sender, GlobalKeyboardHookEventArgs e)
        {
            // Only key-down opens dev tools. Marking the event handled stops F12 from reaching
            // anything else.
            if (e.KeyboardState == GlobalKeyboardHook.KeyboardState.KeyDown && e.KeyboardData.VirtualCode == VirtualKeyF12)
            {
                browser.ShowDevTools();
                e.Handled = true;

            }
        }
        private void Browser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            // FrameLoadEnd fires for every frame, sub-frames included, so focus is pushed into the
            // browser after each one.
            browser.GetBrowserHost().SetFocus(true);
        }

        private void OnIsBrowserInitializedChanged(object sender, EventArgs e)
        {
            var b = ((ChromiumWebBrowser)sender);

            // This event can arrive off the UI thread, and Focus must run on it.
            this.InvokeOnUiThreadIfRequired(() => { b.Focus(); });
        }


        private async void OnLoadingError(object sender, LoadErrorEventArgs args)
        {
            // Only failures on the app URL are retried. appUrl stays null until initialization
            // succeeds, so errors on the settings site are ignored. Any failed URL that contains
            // appUrl counts.
            if (appUrl != null && args.FailedUrl.Contains(appUrl))
            {
                // Up to 5 reloads. The sixth error shows the error page. The counter is reset only
                // there, so errors from separate loads add up.
                if (countError < 5)
                {
                    ++countError;
                    browser.Reload();
                    await Task.Delay(1000);
                }
                else
                {
                    countError = 0;
                    // The resource HTML carries the placeholders {ENDERECO_AQUI} and
                    // {DESCRICAO_ERRO}, filled with the app URL and CEF's error text.
                    var htmlError = Properties.Resources.ResourceManager.GetString("ErrorPageHTML");
                    htmlError = htmlError.Replace("{ENDERECO_AQUI}", appUrl);
                    htmlError = htmlError.Replace("{DESCRICAO_ERRO}", args.ErrorText);
                    browser.LoadHtml(htmlError);
                }
            }
        }

        private async void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs args)
        {
            // Does nothing while offline. Reloading after reconnection is handled by
            // OnNetworkAvailabilityChanged.
            if (ConnetionService.IsConnectedToInternet())
            {
                if (!args.IsLoading)
                {
                    if (!browser.CanExecuteJavascriptInMainFrame)
                    {
                        browser.Reload();
                    }
                    // Acts as a run-once guard. InitializeTotemApp registers browserService first,
                    // so later load completions, including the app URL load, skip this. A failed
                    // config lookup unregisters everything, so the next load retries.
                    if (!browser.JavascriptObjectRepository.HasBoundObjects)
                    {
                        await InitializeTotemApp();
                    }
                }

            }
        }

        /// <summary>
        /// Registers the configuration synchronously, then starts six registrations in parallel.
        /// Only the payment one can return false; the others return true or throw.
        /// </summary>
        private async Task<bool> RegisterBusinessServices(AppConfigurationData appConfigurationData)
        {
            RegisterAppConfiguration(appConfigurationData);

            var externalComunicationAdapter = new CefSharpComunicationAdapter(browser);

            var registerLoggerService = RegisterJavascriptObjectRepositoryAsync<LoggerService>("loggerService", 
                "Registrando Serviço de Log...", "Serviço de Log registrado.", logger);
                
            var registerPaymentService = RegisterPayemntService(appConfigurationData, externalComunicationAdapter);

            var registerPedidosService = RegisterJavascriptObjectRepositoryAsync<OrderService>("orderService", 
                "Registrando serviço de pedidos...", "Serviço de pedidos registrado.", 
                externalComunicationAdapter, appConfigurationData, logger);

            var registerPrintService = RegisterJavascriptObjectRepositoryAsync<PrinterService>("printService",
                "Registrando Serviço de impressão...", "Serviço de impressão registrado.",
                externalComunicationAdapter, appConfigurationData, logger, remotePrintServiceAdapter);

            var registerRFIDService = RegisterJavascriptObjectRepositoryAsync<RFIDService>("rfidService",
                "Registrando Serviço de RFID...", "Serviço de RFID registrado.", 
                externalComunicationAdapter, appConfigurationData, logger);
            
            var registerWeighingScaleService = RegisterJavascriptObjectRepositoryAsync<WeighingScaleService>(
                "weighingScaleService", 
                "Registrando Serviço de Balança", "Serviço de Balança registrado.",
                externalComunicationAdapter, appConfigurationData, logger);

            // An exception in any registration faults WhenAll and propagates up into the async
            // void load handler.
            var registerResults = await Task.WhenAll(boundsObjectsTask());
            return registerResults.All(res => res);

            Task<bool>[] boundsObjectsTask()
            {
                return new Task<bool>[] {
                    registerLoggerService,
                    registerPaymentService,
                    registerPedidosService,
                    registerPrintService,
                    registerRFIDService,
                    registerWeighingScaleService
                };
            }
        }

        /// <summary>
        /// Builds T with Activator, so args must match the order and types of a constructor of T.
        /// If they don't, creation throws. The work runs on the thread pool, and name is the
        /// identifier JavaScript sees.
        /// </summary>
        private Task<bool> RegisterJavascriptObjectRepositoryAsync<T>(string name, string messageLoading, string messageLoaded, params object[] args)
        {
            return Task.Run(async () =>
            {
                await browser.ShowMessageInfoAsync(HandShakeMessageType, messageLoading);
                await Task.Delay(1000);
                var serviceInstance = (T)Activator.CreateInstance(typeof(T), args);

                browser.JavascriptObjectRepository?.Register(name, serviceInstance, isAsync: true, options: BindingOptions.DefaultBinder);
                await browser.ShowMessageSuccessAsync(HandShakeMessageType, messageLoaded);
                return true;
            });
        }

        private Task<bool> RegisterPayemntService(AppConfigurationData appConfigurationData, IExternalComunicationAdapter externalComunicationAdapter)
        {
            return Task.Run(async () =>
            {
                await browser.ShowMessageInfoAsync(HandShakeMessageType, "Registrando Serviço de pagamento...");
                // No fixed delay here, unlike the generic helper.
                var paymentService = new PaymentService(externalComunicationAdapter, appConfigurationData, logger);

                // When ConfigIntegration fails, false makes the whole registration fail, and the
                // app URL is never loaded.
                if (paymentService.ConfigIntegration())
                {

                    browser.JavascriptObjectRepository?.Register("paymentService", paymentService, isAsync: true, options: BindingOptions.DefaultBinder);
                    await browser.ShowMessageSuccessAsync(HandShakeMessageType, "Serviço de pagamento registrado.");
                    return true;
                }
                else
                {
                    await browser.ShowMessageErrorAsync(HandShakeMessageType, "Serviço de pagamento não registrado.");
                    return false;
                }
            });

        }

        private void RegisterAppConfiguration(AppConfigurationData appConfigurationData)
        {
            // The configuration object itself is exposed to JavaScript.
            browser.JavascriptObjectRepository.Register("appConfigurationService", appConfigurationData, isAsync: true, options: BindingOptions.DefaultBinder);
        }

        private async Task<AppConfigurationData> GetTotemConfig()
        {
            await browser.ShowMessageInfoAsync(HandShakeMessageType, "Obtendo dados de configuração do Totem.");

            var macAddress = GetMacAddress();
            // The MAC is inserted inside single quotes. PhysicalAddress.ToString yields bare hex
            // digits, e.g. "001122AABBCC". A null address becomes setConfigTotem('').
            var config = await browser.ExecuteCallbackJavaScriptAsync<AppConfigurationData>($"setConfigTotem('{macAddress}')", "getConfigTotem()");
            // A missing config or a PrintType of 0 or less counts as no configuration.
            if (config != null && config.PrintType > 0)
            {
                await browser.ShowMessageSuccessAsync(HandShakeMessageType, "Dados de configuração obtidos.");
                await Task.Delay(1000);
                // Set only after success, so services built from this config see the local MAC.
                config.MacAddress = macAddress;
                return config;
            }
            else
            {
                return null;
            }
        }

        private string GetMacAddress()
        {
            // Takes the first interface that is up and not loopback, in the order the OS lists
            // them. Returns null if there is none.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => nic.GetPhysicalAddress().ToString()).FirstOrDefault();
        }

        private void RegisterBrowserService()
        {
            browser.JavascriptObjectRepository.Register("browserService", new BrowserService(browser), isAsync: true, options: BindingOptions.DefaultBinder);
        }

        private async Task InitializeTotemApp()
        {
            // Registered before fetching config, so the settings page can use it. This also makes
            // HasBoundObjects true.
            RegisterBrowserService();

            AppConfigurationData totemConfig = await GetTotemConfig();

            if (totemConfig is null)
            {
                await browser.ShowMessageErrorAsync(HandShakeMessageType, "Configurações do totem não encontradas.");
                // Clearing all bindings lets the next load completion attempt initialization
                // again.
                browser.JavascriptObjectRepository.UnRegisterAll();
                return;
            }

            var hasRegistredServices = await RegisterBusinessServices(totemConfig);

            if (hasRegistredServices)
            {
                // Set before Load so OnLoadingError recognizes failures of this URL.
                appUrl = totemConfig.UrlApp;
                browser.Load(totemConfig.UrlApp);
            }
        }

        private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            this.InvokeOnUiThreadIfRequired(() => {
                ShowOrHideConnetionMessage(e.IsAvailable, true);
            });

        }

        /// <summary>
        /// reconnection is true only from the network event. A reload happens only if the browser
        /// still shows exactly the settings URL, so an already loaded app page is left alone.
        /// </summary>
        private void ShowOrHideConnetionMessage(bool hasConncetion, bool reconnection = false)
        {
            if (hasConncetion)
            {
                toolStripContainer.BottomToolStripPanel.Visible = false;
                if (reconnection)
                {
                    if (browser.Address == appConfig.SettingsSiteUrl)
                    {
                        browser.Reload();
                    }

                }
            }
            else
            {
                toolStripContainer.BottomToolStripPanel.Visible = true;
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Shutdown order: unhook, unbind, and PreShutdown while the form still exists. Browser
            // disposal and Cef.Shutdown follow in OnClosed.
            _globalKeyboardHook.Dispose();

            browser.JavascriptObjectRepository.UnRegisterAll();

            Cef.PreShutdown();

            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            browser.Dispose();

            Cef.Shutdown();

            base.OnClosed(e);

            // Ends the process with code 0 here, so the return after Application.Run in Main is
            // not reached.
            Environment.Exit(0);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(BrowserForm));
            toolStripContainer = new ToolStripContainer();
            toolStripFooter = new ToolStrip();
            toolStripNoConncetionLabel = new ToolStripLabel();
            toolStripContainer.BottomToolStripPanel.SuspendLayout();
            toolStripFooter.SuspendLayout();
            SuspendLayout();
            // 
            // toolStripContainer
            // 
            toolStripContainer.BottomToolStripPanel.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            toolStripContainer.BottomToolStripPanel.Controls.Add(toolStripFooter);
            toolStripContainer.BottomToolStripPanel.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.BottomToolStripPanel.Name = "";
            toolStripContainer.BottomToolStripPanel.Orientation = Orientation.Horizontal;
            toolStripContainer.BottomToolStripPanel.RowMargin = new Padding(4, 0, 0, 0);
            toolStripContainer.BottomToolStripPanel.Size = new System.Drawing.Size(150, 25);
            toolStripContainer.ContentPanel.Size = new System.Drawing.Size(282, 253);
            toolStripContainer.Dock = DockStyle.Fill;
            toolStripContainer.LeftToolStripPanel.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.LeftToolStripPanel.Name = "";
            toolStripContainer.LeftToolStripPanel.Orientation = Orientation.Horizontal;
            toolStripContainer.LeftToolStripPanel.RowMargin = new Padding(4, 0, 0, 0);
            toolStripContainer.LeftToolStripPanel.Visible = false;
            toolStripContainer.LeftToolStripPanelVisible = false;
            toolStripContainer.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.Name = "toolStripContainer";
            toolStripContainer.RightToolStripPanel.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.RightToolStripPanel.Name = "";
            toolStripContainer.RightToolStripPanel.Orientation = Orientation.Horizontal;
            toolStripContainer.RightToolStripPanel.RowMargin = new Padding(4, 0, 0, 0);
            toolStripContainer.RightToolStripPanel.Visible = false;
            toolStripContainer.RightToolStripPanelVisible = false;
            toolStripContainer.Size = new System.Drawing.Size(282, 253);
            toolStripContainer.TabIndex = 0;
            toolStripContainer.Text = "toolStripContainer1";
            toolStripContainer.TopToolStripPanel.Location = new System.Drawing.Point(0, 0);
            toolStripContainer.TopToolStripPanel.Name = "";
            toolStripContainer.TopToolStripPanel.Orientation = Orientation.Horizontal;
            toolStripContainer.TopToolStripPanel.RowMargin = new Padding(4, 0, 0, 0);
            // 
            // toolStripFooter
            // 
            toolStripFooter.BackColor = System.Drawing.Color.FromArgb(192, 0, 0);
            toolStripFooter.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripFooter.GripStyle = ToolStripGripStyle.Hidden;
            toolStripFooter.ImageScalingSize = new System.Drawing.Size(20, 20);
            toolStripFooter.Items.AddRange(new ToolStripItem[] { toolStripNoConncetionLabel });
            toolStripFooter.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            toolStripFooter.Location = new System.Drawing.Point(4, 0);
            toolStripFooter.Name = "toolStripFooter";
            toolStripFooter.ShowItemToolTips = false;
            toolStripFooter.Size = new System.Drawing.Size(146, 25);
            toolStripFooter.TabIndex = 0;
            // 
            // toolStripNoConncetionLabel
            // 
            toolStripNoConncetionLabel.Alignment = ToolStripItemAlignment.Right;
            toolStripNoConncetionLabel.Name = "toolStripNoConncetionLabel";
            toolStripNoConncetionLabel.Size = new System.Drawing.Size(245, 22);
            toolStripNoConncetionLabel.Text = "Totem sem conexão com a internet.";
            // 
            // BrowserForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(282, 253);
            Controls.Add(toolStripContainer);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "BrowserForm";
            Text = "BrowserForm";
            WindowState = FormWindowState.Maximized;
            toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer.BottomToolStripPanel.PerformLayout();
            toolStripFooter.ResumeLayout(false);
            toolStripFooter.PerformLayout();
            ResumeLayout(false);
        }
    }

}
