// Stands in for CefSharp (Chromium Embedded for .NET): the members of CefSharp and CefSharp.BrowserSubprocess
// the kiosk program calls. The browser itself is CefSharp.WinForms.ChromiumWebBrowser (ChromiumWebBrowser.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CefSharp
{
	public enum CefState { Default, Enabled, Disabled }

	public enum LogSeverity { Default, Verbose, Info, Warning, Error, Fatal, Disable }

	public interface IBrowserProcessHandler { }

	public interface IWebBrowser { }

	public interface IBrowserHost { void SetFocus(bool focus); }

	// The right mouse button builds a menu, asks the handler, and shows what is left in it.
	public interface IContextMenuHandler { void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IMenuModel model); }

	public interface IMenuModel
	{
		int Count { get; }
		bool Clear();
	}

	public class BrowserSettings
	{
		public CefState JavascriptAccessClipboard { get; set; }
		public CefState JavascriptDomPaste { get; set; }
	}

	public class BindingOptions
	{
		public static BindingOptions DefaultBinder => new BindingOptions();
	}

	public static class CefSharpSettings
	{
		public static bool ConcurrentTaskExecution { get; set; }
		// Objects registered before a load are globals of the page without CefSharp.BindObjectAsync: the stand-in always binds so.
		public static bool LegacyJavascriptBindingEnabled { get; set; }
	}

	public static class Cef
	{
		// Windows' DPI awareness: Windows Forms under Mono has none to set.
		public static void EnableHighDPISupport() { }

		public static bool Initialize(WinForms.CefSettings cefSettings, bool performDependencyCheck, IBrowserProcessHandler browserProcessHandler)
		{
			Directory.CreateDirectory(Path.Combine(cefSettings.CachePath, "Cache"));
			File.AppendAllText(cefSettings.LogFile, $"{DateTime.Now:s} [{cefSettings.LogSeverity}] Initialize: {string.Join(" ", cefSettings.CefCommandLineArgs)}{Environment.NewLine}");
			return true;
		}

		// No browser processes to stop: pages run in the program's own process.
		public static void PreShutdown() { }

		public static void Shutdown() { }
	}

	public class JavascriptResponse
	{
		public bool Success { get; set; }
		public object Result { get; set; }
		public string Message { get; set; }
	}

	public class LoadingStateChangedEventArgs : EventArgs
	{
		public LoadingStateChangedEventArgs(bool isLoading) { IsLoading = isLoading; }
		public bool IsLoading { get; }
	}

	public class FrameLoadEndEventArgs : EventArgs { }

	public class LoadErrorEventArgs : EventArgs
	{
		public LoadErrorEventArgs(string failedUrl, string errorText) { FailedUrl = failedUrl; ErrorText = errorText; }
		public string FailedUrl { get; }
		public string ErrorText { get; }
	}

	public class JavascriptObjectRepository
	{
		private readonly WinForms.ChromiumWebBrowser browser;
		internal readonly Dictionary<string, (object Value, bool IsAsync)> Objects = new Dictionary<string, (object, bool)>();

		internal JavascriptObjectRepository(WinForms.ChromiumWebBrowser browser) { this.browser = browser; }

		public bool HasBoundObjects { get { lock (browser.Sync) return Objects.Count > 0; } }

		// The object becomes a global of the current page and of every page loaded later. Its methods take a page's plain
		// objects as objects of their parameters' types and numbers as enums (Jint's conversion, as the default binder's);
		// isAsync: each method answers a Promise of what it returns, rejected with the message of what it throws.
		public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null) => browser.Bind(name, objectToBind, isAsync);

		public void UnRegisterAll() { lock (browser.Sync) Objects.Clear(); }
	}

	internal class MenuModel : IMenuModel
	{
		internal readonly List<KeyValuePair<string, Action>> Items = new List<KeyValuePair<string, Action>>();
		public int Count => Items.Count;
		public bool Clear() { Items.Clear(); return true; }
	}
}

namespace CefSharp.BrowserSubprocess
{
	public class BrowserSubprocessExecutable
	{
		// CEF starts its subprocesses with --type=...; the stand-in has none, so it answers -1 (not a subprocess) or 0.
		public int Main(string[] args) => args.Any(a => a.StartsWith("--type=")) ? 0 : -1;
	}
}

namespace CefSharp.WinForms
{
	public class CefSettings
	{
		public string CachePath { get; set; }
		public string BrowserSubprocessPath { get; set; }
		public LogSeverity LogSeverity { get; set; }
		public string LogFile { get; set; }
		public List<string> CefCommandLineArgs { get; } = new List<string>();
	}
}
