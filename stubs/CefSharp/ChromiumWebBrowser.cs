// Stands in for CefSharp.WinForms' ChromiumWebBrowser (Chromium embedded in a Windows Forms control): loads a page from a
// file://, http:// or data: address, runs its inline <script> blocks in Jint and shows the address, the page's title and
// text. A page's document is only its title and text (document.title, document.body.textContent), its location.href the
// address. Jint is not thread-safe: every use of the page's engine holds Sync, a re-entrant lock, so a page calling a .NET
// object that calls back into the page on the same thread goes on. Loads run one after another on a background thread,
// as CEF raises its events on threads of its own. When the Task of a bound method ends, the page's pending promise jobs run
// at once, as Chromium settles the method's Promise then.
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jint;
using Jint.Native;
using Jint.Runtime.Interop;

namespace CefSharp.WinForms
{
	public class ChromiumWebBrowser : Control, IWebBrowser, IBrowserHost, IObjectConverter
	{
		private const string Prelude = "var location = { href: __address }; var document = { title: __title, body: { textContent: __text } };" +
			"var console = { log: function () { __log(Array.prototype.map.call(arguments, function (a) { return a !== null && typeof a === 'object' ? JSON.stringify(a) : String(a); }).join(' ')); } };" +
			"function __async(target) { return new Proxy(target, { get: function (t, name) { var member = t[name]; return typeof member !== 'function' ? member : function () {" +
			" try { return Promise.resolve(member.apply(t, arguments)); } catch (e) { return Promise.reject(e.message); } }; } }); }";
		private static readonly TimeSpan PromiseTimeout = TimeSpan.FromSeconds(30);

		internal readonly object Sync = new object();
		private readonly Label addressLabel = new Label { Dock = DockStyle.Top, Height = 24, BackColor = Color.Gainsboro, TextAlign = ContentAlignment.MiddleLeft };
		private readonly Label pageLabel = new Label { Dock = DockStyle.Fill, BackColor = Color.White, Padding = new Padding(8) };
		private Task loading = Task.CompletedTask;
		private Engine engine;
		private string source;
		private bool initialized;
		private bool converting;

		public ChromiumWebBrowser(string address)
		{
			Address = address;
			Dock = DockStyle.Fill;
			Controls.Add(pageLabel);
			Controls.Add(addressLabel);
			pageLabel.MouseUp += OnMouseUpInPage;
			addressLabel.MouseUp += OnMouseUpInPage;
			JavascriptObjectRepository = new JavascriptObjectRepository(this);
		}

		public event EventHandler IsBrowserInitializedChanged;
		public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
		public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
		public event EventHandler<LoadErrorEventArgs> LoadError;

		public string Address { get; private set; }
		public BrowserSettings BrowserSettings { get; } = new BrowserSettings();
		public JavascriptObjectRepository JavascriptObjectRepository { get; }
		public IContextMenuHandler MenuHandler { get; set; }
		public bool CanExecuteJavascriptInMainFrame { get { lock (Sync) return engine != null; } }

		public IBrowserHost GetBrowserHost() => this;

		void IBrowserHost.SetFocus(bool focus) => OnUiThread(() => { if (focus) Focus(); });

		public void Load(string url)
		{
			lock (Sync)
			{
				Address = url;
				loading = loading.ContinueWith(_ => Navigate(url), TaskScheduler.Default);
			}
		}

		public void LoadHtml(string html) => Load("data:text/html;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(html)));

		public void Reload(bool ignoreCache = false) => Load(Address);

		// Runs the script in the page on the calling thread; a Promise is awaited.
		public Task<JavascriptResponse> EvaluateScriptAsync(string script)
		{
			lock (Sync)
			{
				if (engine == null)
					return Task.FromResult(new JavascriptResponse { Message = "Unable to execute javascript at this time" });
				try
				{
					return Task.FromResult(new JavascriptResponse { Success = true, Result = engine.Evaluate(script).UnwrapIfPromise(PromiseTimeout).ToObject() });
				}
				catch (Exception e)
				{
					return Task.FromResult(new JavascriptResponse { Message = e.Message });
				}
				finally
				{
					ShowPage();
				}
			}
		}

		public void ShowDevTools() => OnUiThread(() =>
		{
			var devTools = new Form { Text = "DevTools", Size = new Size(640, 480) };
			devTools.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = Address + Environment.NewLine + Environment.NewLine + source });
			devTools.Show();
		});

		internal void Bind(string name, object value, bool isAsync)
		{
			lock (Sync)
			{
				JavascriptObjectRepository.Objects[name] = (value, isAsync);
				if (engine != null)
					SetGlobal(name, value, isAsync);
			}
		}

		private void SetGlobal(string name, object value, bool isAsync)
		{
			engine.SetValue(name, value);
			if (isAsync)
				engine.Execute(name + " = __async(" + name + ");");
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (initialized)
				return;
			initialized = true;
			lock (Sync)
				loading = loading.ContinueWith(_ => IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty), TaskScheduler.Default);
			Load(Address);
		}

		protected override void Dispose(bool disposing)
		{
			lock (Sync)
				engine = null;
			base.Dispose(disposing);
		}

		private void Navigate(string url)
		{
			LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(true));
			string html, error = null;
			try
			{
				html = Read(new Uri(url));
			}
			catch (Exception e)
			{
				error = e.Message;
				html = $"<title>{WebUtility.HtmlEncode(url)}</title>This page can't be reached. {WebUtility.HtmlEncode(url)}: {WebUtility.HtmlEncode(error)}";
			}
			lock (Sync)
			{
				if (IsDisposed)
					return;
				source = html;
				engine = new Engine(o => o.SetTypeResolver(new TypeResolver { MemberNameComparer = StringComparer.OrdinalIgnoreCase }).CatchClrExceptions().AddObjectConverter(this).ExperimentalFeatures = ExperimentalFeature.TaskInterop);
				engine.SetValue("__address", url).SetValue("__title", Match(html, "<title[^>]*>(.*?)</title>"))
					.SetValue("__text", PageText(html)).SetValue("__log", new Action<string>(Console.WriteLine)).Execute(Prelude);
				foreach (var bound in JavascriptObjectRepository.Objects)
					SetGlobal(bound.Key, bound.Value.Value, bound.Value.IsAsync);
				foreach (Match script in Regex.Matches(error == null ? html : "", "<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
				{
					try { engine.Execute(script.Groups[1].Value); }
					catch (Exception e) { Console.WriteLine("Uncaught " + e.Message); }
				}
				ShowPage();
			}
			if (error != null)
				LoadError?.Invoke(this, new LoadErrorEventArgs(url, error));
			else
				FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs());
			LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
		}

		// Under Sync: Jint makes the Promise of a Task and, when the Task ends, queues its settling in the page's jobs; this
		// continuation, registered after Jint's, then runs those jobs while the page is still the one shown.
		bool IObjectConverter.TryConvert(Engine page, object value, out JsValue result)
		{
			result = null;
			if (converting || !(value is Task task))
				return false;
			converting = true;
			try { result = JsValue.FromObject(page, task); }
			finally { converting = false; }
			task.ContinueWith(_ => Task.Run(() =>
			{
				lock (Sync)
				{
					if (engine != page)
						return;
					page.Advanced.ProcessTasks();
					ShowPage();
				}
			}), TaskContinuationOptions.ExecuteSynchronously);
			return true;
		}

		private static string Read(Uri uri)
		{
			if (uri.Scheme == "data")
				return Encoding.UTF8.GetString(Convert.FromBase64String(uri.OriginalString.Substring(uri.OriginalString.IndexOf(',') + 1)));
			using (var client = new WebClient { Encoding = Encoding.UTF8 })
				return client.DownloadString(uri);
		}

		private static string Match(string html, string pattern) => WebUtility.HtmlDecode(Regex.Match(html, pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value.Trim());

		private static string PageText(string html)
		{
			var body = Regex.Replace(html, "<(script|style|title)[^>]*>.*?</\\1>|<[^>]*>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			return string.Join("\n", WebUtility.HtmlDecode(body).Split('\n').Select(line => Regex.Replace(line, "\\s+", " ").Trim()).Where(line => line.Length > 0));
		}

		// Under Sync: the address, the page's title and text.
		private void ShowPage()
		{
			if (engine == null)
				return;
			var address = Address;
			var page = engine.Evaluate("document.title + '\\n\\n' + document.body.textContent").ToString();
			OnUiThread(() =>
			{
				addressLabel.Text = address;
				pageLabel.Text = page;
			});
		}

		private void OnMouseUpInPage(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right)
				return;
			var model = new MenuModel();
			model.Items.Add(new System.Collections.Generic.KeyValuePair<string, Action>("Reload", () => Reload()));
			model.Items.Add(new System.Collections.Generic.KeyValuePair<string, Action>("Show DevTools", ShowDevTools));
			MenuHandler?.OnBeforeContextMenu(this, model);
			if (model.Count == 0)
				return;
			var menu = new ContextMenuStrip();
			foreach (var item in model.Items)
				menu.Items.Add(item.Key, null, (s, a) => item.Value());
			menu.Show((Control)sender, e.Location);
		}

		private void OnUiThread(Action action)
		{
			if (!IsHandleCreated || IsDisposed)
				return;
			if (InvokeRequired)
				BeginInvoke(action);
			else
				action();
		}
	}
}
