using CefSharp;
using CefSharp.BrowserSubprocess;
using CefSharp.WinForms;
using VelteVan.Win.netcore.AntiCorruption.Adapters;
using VelteVan.Win.netcore.AntiCorruption.Interfaces;
using VelteVan.Win.netcore.Models;
using VelteVan.Win.netcore.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Core;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace VelteVan.Win.netcore
{
    using Application = System.Windows.Forms.Application;
    /// <summary>
    /// Entry point for both the browser process and the CEF subprocesses, since
    /// BrowserSubprocessPath points at this same executable.
    /// </summary>
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            var cacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CefSharp\\Cache");
            var logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CefSharp\\Log\\log.txt");

            var serilogLogger = new LoggerConfiguration()
            .WriteTo.File(logFile, Serilog.Events.LogEventLevel.Verbose, "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", fileSizeLimitBytes: 1073741824) // Max 1 GB per file.
            .CreateLogger();

            ConfigApplication(serilogLogger);

            Cef.EnableHighDPISupport();

            // A non-negative code means this launch is a CEF subprocess and must exit with that
            // code. Negative means the main browser process.
            var exitCode = new BrowserSubprocessExecutable().Main(args);

            if (exitCode >= 0)
            {
                return exitCode;
            }

            // The second instance exits with 0. The mutex lives in a static field so it stays
            // referenced for the whole process.
            mutex = new Mutex(true, "cf754fe9-e383-4268-bf10-85e008544a7e", out bool createdNew);
            if (!createdNew)
            {
                return 0;
            }

            // Runs before Cef.Initialize. It deletes only the Cache subfolder and only when
            // online, so offline starts keep cached content.
            ClearCache(cacheFolder);

            Cef.Initialize(CreateDefaultSettings(cacheFolder, Path.GetDirectoryName(logFile)), performDependencyCheck: false, browserProcessHandler: null);

            CefSharpSettings.ConcurrentTaskExecution = true;
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;

            // The mutex name is reused as the application name passed to AppConfig.
            using var scope = GenerateHostBuilder(serilogLogger, "cf754fe9-e383-4268-bf10-85e008544a7e").Services.CreateScope();

            var services = scope.ServiceProvider;

            // BrowserForm is a singleton from this scope. The scope is disposed only after
            // Application.Run returns.
            var form = services.GetRequiredService<BrowserForm>();


            // Runs on every start and overwrites any existing shortcut of the same name.
            CreateShortcupInStartupFolder();

            Application.Run(form);

            return 0;
        }

        private static Mutex mutex;

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args, Logger logger)
        {
            var e = (Exception)args.ExceptionObject;
            logger.Error(e, e.Message);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs args, Logger logger)
        {
            var e = args.Exception;
            logger.Error(e, e.Message);
        }

        private static void ConfigureServices(IServiceCollection services, Logger logger, string appNme)
        {
            var appConfig = new AppConfig(appNme);

            services.AddSingleton(appConfig);
            // Microsoft logging filters at Information, while the Serilog file sink itself accepts
            // Verbose. Passing true lets the provider dispose the Serilog logger.
            services.AddSingleton<BrowserForm>().AddLogging((configure => configure.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Information).AddSerilog(logger, true)));
            services.AddHttpClient<IRemotePrintServiceAdapter, RemotePrintServiceAdapter>();
        }

        private static void CreateShortcupInStartupFolder()
        {
            var wsh = new IWshRuntimeLibrary.WshShell();
            // Obtenha o caminho absoluto para a pasta Startup
            var startupFolder = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            var shortcut = wsh.CreateShortcut(Path.Combine(startupFolder, Application.ProductName + ".lnk")) as IWshRuntimeLibrary.IWshShortcut;
            shortcut.TargetPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            // not set, app is trying to find dependencies in system32 folder
            shortcut.WorkingDirectory = Application.StartupPath;
            // set app description
            shortcut.Description = "Inicializar BradeFen";

            shortcut.Save();
        }

        private static IHost GenerateHostBuilder(Logger serilogLogger, string appName) => new HostBuilder().ConfigureServices((hostContext, services) => ConfigureServices(services, serilogLogger, appName)).Build();
        private static CefSharp.WinForms.CefSettings CreateDefaultSettings(string cacheFolder, string logFolder)
        {
            var processPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;

            var settings = new CefSharp.WinForms.CefSettings()
            {
                //Setting the CachePath enables the cache, we want that and don't want that if people want to memory is all good: http://magpcss.org/ceforum/viewtopic.php?f=10&t=18333
                CachePath = cacheFolder,
                BrowserSubprocessPath = processPath,
                LogSeverity = LogSeverity.Info,
                LogFile = Path.Combine(logFolder, "cefLog.txt")

            };

            settings.CefCommandLineArgs.Add("enable-media-stream");
            // Pinch zoom is disabled; media stream access is enabled.
            settings.CefCommandLineArgs.Add("--disable-pinch");
            return settings;
        }

        private static void ClearCache(string cacheFolder)
        {
            if (ConnetionService.IsConnectedToInternet())
            {
                var cachePath = Path.Combine(cacheFolder, "Cache");
                if (Directory.Exists(cachePath))
                {
                    Directory.Delete(cachePath, true);
                }
            }
        }
        private static void ConfigApplication(Logger serilogLogger)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Routes UI-thread exceptions to ThreadException instead of the default error dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Application.ThreadException += (sender, args) => Application_ThreadException(sender, args, serilogLogger);
            AppDomain.CurrentDomain.UnhandledException += (sender, args) => CurrentDomain_UnhandledException(sender, args, serilogLogger);
        }
    }
}
