using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Renvavex.Printing.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using VelteVan.Win.netcore.AntiCorruption.Adapters;
using Xunit;

namespace AntiCorruption.Tests
{
	/// <summary>
	/// xUnit creates a new instance per test, so each test starts its own RemotePrintServer under
	/// mono on a fresh port and temp folder, then kills it in Dispose.
	/// </summary>
	public class RemotePrintServiceAdapterTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), "remote-print-" + Guid.NewGuid().ToString("N"));
		readonly int port = FreePort();
		readonly Process server;
		readonly Logger logger = new Logger();

		public RemotePrintServiceAdapterTests()
		{
			var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemotePrintServer.exe");
			server = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" {port} \"{folder}\"") { RedirectStandardOutput = true, UseShellExecute = false });
			// Waiting for "listening" keeps requests from arriving before the listener has
			// started.
			Assert.Equal("listening", server.StandardOutput.ReadLine());
		}

		public void Dispose()
		{
			server.Kill();
			server.WaitForExit();
			// The server creates the folder, so it may be absent if the server never started.
			if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}

		[Fact]
		public async Task PrintSendsOneRequestPerPrinter()
		{
			var printed = await Adapter().Print($"http://127.0.0.1:{port}", Order(), "TOTEM 7");

			Assert.True(printed);
			// Sorting by printerName keeps the check independent of which request arrived first.
			var requests = Directory.GetFiles(folder).Select(f => JObject.Parse(File.ReadAllText(f))).OrderBy(r => (string)r["printerName"]).ToList();
			// Details with a null or empty printer name get no request, so Agua and Gelo appear in
			// neither body.
			Assert.Equal(new[] { "BAR", "COZINHA" }, requests.Select(r => (string)r["printerName"]));
			var bodies = requests.Select(r => JObject.Parse((string)r["body"])).ToList();
			Assert.Equal(new[] { "Chopp" }, bodies[0]["details"].Select(d => (string)d["productName"]));
			// Within one printer's body the details keep the order's sequence: Pastel before
			// Coxinha.
			Assert.Equal(new[] { "Pastel", "Coxinha" }, bodies[1]["details"].Select(d => (string)d["productName"]));
			// businessName only has to contain the friendly id.
			Assert.All(bodies, b => Assert.Contains("A-42", (string)b["businessName"]));
			Assert.All(bodies, b => Assert.Equal("TOTEM 7", (string)b["pointOfSale"]));
		}

		[Fact]
		public async Task PrintFailsWithoutThrowingWhenTheServerFails()
		{
			// A path that answers 404 must give false and save nothing.
			Assert.False(await Adapter().Print($"http://127.0.0.1:{port}/missing", Order(), "TOTEM 7"));
			Assert.Empty(Directory.GetFiles(folder));

			// A port with no listener must also give false, and the failure must be logged as
			// Error with its exception.
			Assert.False(await Adapter().Print($"http://127.0.0.1:{FreePort()}", Order(), "TOTEM 7"));
			Assert.Contains(logger.Entries, e => e.Level == LogLevel.Error && e.Exception != null);
		}

		RemotePrintServiceAdapter Adapter() => new RemotePrintServiceAdapter(new HttpClient(), logger);

		static OrderResume Order()
		{
			var order = new OrderResume { businessName = "Loja", orderFriendlyId = "A-42", date = DateTime.Now };
			typeof(OrderResume).GetProperty("details").SetValue(order, new[]
			{
				new OrderDetailResume { productName = "Pastel", quantity = 2, value = 7.5, printerName = "COZINHA" },
				new OrderDetailResume { productName = "Chopp", quantity = 1, value = 12, printerName = "BAR" },
				new OrderDetailResume { productName = "Agua", quantity = 1, value = 4 },
				new OrderDetailResume { productName = "Gelo", quantity = 1, value = 2, printerName = "" },
				new OrderDetailResume { productName = "Coxinha", quantity = 1, value = 6, printerName = "COZINHA" },
			});
			return order;
		}

		/// <summary>
		/// Binding to port 0 makes the OS choose a free port, which is released before it is
		/// returned for the server to use.
		/// </summary>
		static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>
		/// Records only the level and exception of each call; scopes are ignored and every level is
		/// enabled.
		/// </summary>
		class Logger : ILogger<RemotePrintServiceAdapter>
		{
			public readonly List<(LogLevel Level, Exception Exception)> Entries = new List<(LogLevel, Exception)>();
			public IDisposable BeginScope<TState>(TState state) => null;
			public bool IsEnabled(LogLevel logLevel) => true;
			public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) => Entries.Add((logLevel, exception));
		}
	}
}
