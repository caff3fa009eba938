using CefSharp.WinForms;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Serilog;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using VelteVan.Win.netcore;
using VelteVan.Win.netcore.Models;

namespace VelteVan.Win.Tests
{
    // BrowserForm as Program creates it (its DI host), run on a UI thread of its own; what the pages write to the console is kept.
    internal sealed class Kiosk : IDisposable
    {
        private readonly StringWriter console = new StringWriter();
        /// <summary>
        /// This is kept before the redirect, so Dispose can put it back.
        /// </summary>
        private readonly TextWriter originalConsole = Console.Out;
        private readonly Thread uiThread;

        public Kiosk(string settingsSiteUrl = null, Serilog.Core.Logger logger = null)
        {
            // The writer is synchronized because the pages' lines are written on other threads
            // than the test thread that reads ConsoleText.
            Console.SetOut(TextWriter.Synchronized(console));
            var shown = new ManualResetEventSlim();
            uiThread = new Thread(() =>
            {
                // Program's host builder is non-public and reached by reflection. Renaming it
                // makes GetMethod return null, and this fails only at run time.
                var generateHostBuilder = typeof(Program).GetMethod("GenerateHostBuilder", BindingFlags.NonPublic | BindingFlags.Static);
                var host = (IHost)generateHostBuilder.Invoke(null, new object[] { logger ?? new LoggerConfiguration().CreateLogger(), "VelteVan.Win.Tests" });
                var services = host.Services.CreateScope().ServiceProvider;
                // This must be set before BrowserForm is resolved from the same provider.
                if (settingsSiteUrl != null)
                    services.GetRequiredService<AppConfig>().SettingsSiteUrl = settingsSiteUrl;
                Form = services.GetRequiredService<BrowserForm>();
                Browser = Find<ChromiumWebBrowser>(Form);
                Form.Shown += (s, e) => shown.Set();
                System.Windows.Forms.Application.Run(Form);
            });
            // WinForms needs an STA thread, and the apartment state can only be set before Start.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            // A failure here throws TimeoutException.
            Assert(shown.Wait(TimeSpan.FromSeconds(30)), "the form was not shown");
        }

        public BrowserForm Form { get; private set; }
        public ChromiumWebBrowser Browser { get; private set; }
        public string ConsoleText => console.ToString();

        public object Evaluate(string script) => Browser.EvaluateScriptAsync(script).Result.Result;

        /// <summary>
        /// The condition is polled every 100 ms. A condition that already holds returns at once.
        /// Past the limit this throws TimeoutException naming what was awaited.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        // A key pressed in the form's window: its X key events, sent to the window as the X server sends a keyboard's.
        public void PressKey(int keysym)
        {
            var window = (IntPtr)Form.Invoke(new Func<IntPtr>(() => Form.Handle));
            var display = XOpenDisplay(IntPtr.Zero);
            foreach (var type in new[] { 2, 3 }) // KeyPress, KeyRelease
            {
                // This is an XKeyEvent in 64-bit slots; 24 longs make the XEvent union's 192
                // bytes. Slot 10 holds the 32-bit state in its low half and the keycode in its
                // high half, so with state 0 a keycode k is stored as k << 32.
                var xKeyEvent = new long[24];
                xKeyEvent[0] = type;
                xKeyEvent[3] = (long)display;
                xKeyEvent[4] = (long)window;
                xKeyEvent[5] = (long)XDefaultRootWindow(display);
                xKeyEvent[10] = (long)XKeysymToKeycode(display, (IntPtr)keysym) << 32; // state, keycode
                xKeyEvent[11] = 1; // same_screen
                // An event mask of zero sends the event to the client that created the window.
                XSendEvent(display, window, false, IntPtr.Zero, xKeyEvent);
            }
            // Closing the display also flushes the sent events to the server.
            XCloseDisplay(display);
        }

        // The form's closing, without OnClosed's Environment.Exit, then the end of its UI thread.
        public void Dispose()
        {
            Form.Invoke(new Action(() =>
            {
                // OnClosing is invoked rather than Close, so the form's closing runs without
                // OnClosed.
                typeof(Form).GetMethod("OnClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, new object[] { new CancelEventArgs() });
                // This iterates over a copy, since disposing a form takes it out of OpenForms.
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    form.Dispose();
                System.Windows.Forms.Application.ExitThread();
            }));
            // Console output is put back even if the thread hasn't ended within 10 seconds.
            uiThread.Join(TimeSpan.FromSeconds(10));
            Console.SetOut(originalConsole);
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);

        [DllImport("libX11")]
        private static extern int XKeysymToKeycode(IntPtr display, IntPtr keysym);

        [DllImport("libX11")]
        private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr eventMask, long[] xEvent);

        [DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>
        /// The search is depth-first and returns the first match, or null when there is none.
        /// </summary>
        private static T Find<T>(Control control) where T : Control =>
            control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);

        private static void Assert(bool condition, string message)
        {
            if (!condition)
                throw new TimeoutException(message);
        }
    }
}
