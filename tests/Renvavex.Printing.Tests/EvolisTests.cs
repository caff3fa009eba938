using Evolis;
using Renvavex.Printing.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Renvavex.Printing.Tests
{
	/// <summary>Starts the ESPF stand-in on a free port and points BusinessHelper at it.</summary>
	public sealed class EspfServerFixture : IDisposable
	{
		readonly Process process;
		readonly List<string> requests = new List<string>();

		public EspfServerFixture()
		{
			// Port 0 makes the OS pick a free loopback port. The listener stops at once so the
			// server can bind the same number.
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();

			Folder = Path.Combine(Path.GetTempPath(), "espf-" + port);
			process = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EspfServer.exe")}\" {port} \"{Folder}\"")
			{ RedirectStandardOutput = true, UseShellExecute = false });
			// Blocks until the server prints its first line. That line is dropped so it never
			// counts as a request.
			process.StandardOutput.ReadLine();
			// Each later output line is one request the server received. The thread is a
			// background thread so it cannot keep the test run alive after Dispose.
			new System.Threading.Thread(() =>
			{
				string line;
				while ((line = process.StandardOutput.ReadLine()) != null)
					lock (requests) requests.Add(line);
			}) { IsBackground = true }.Start();

			// These are static settings, so every test in the "espf" collection talks to this one
			// server.
			BusinessHelper.CommType = "TCP";
			BusinessHelper.IP = "127.0.0.1";
			BusinessHelper.Port = port.ToString();
		}

		public string Folder { get; }

		public string[] TakeRequests()
		{
			// Gives the reader thread time to pick up the lines for requests that were just sent.
			System.Threading.Thread.Sleep(200);
			lock (requests)
			{
				var seen = requests.ToArray();
				requests.Clear();
				return seen;
			}
		}

		public void Dispose() => process.Kill();
	}

	[CollectionDefinition("espf")]
	public class EspfCollection : ICollectionFixture<EspfServerFixture> { }

	[Collection("espf")]
	public class EvolisTests
	{
		readonly EspfServerFixture espf;

		public EvolisTests(EspfServerFixture espf)
		{
			this.espf = espf;
			// Drains what earlier tests left, so each test sees only its own requests.
			espf.TakeRequests();
		}

		[Theory]
		[InlineData(true, "color")]
		[InlineData(false, "resin")]
		public void CardPrinterPrintsTheCardInOneSession(bool colorPrint, string panel)
		{
			var face = new Bitmap(64, 40);
			using (var g = Graphics.FromImage(face))
			{
				g.Clear(Color.White);
				g.FillEllipse(Brushes.Blue, 8, 4, 30, 30);
			}

			new CardPrinter().Print(new Card { Name = "Maria", Code = "001", FrontImage = face, ColorPrint = colorPrint });

			var seen = espf.TakeRequests();
			// The third line is "PRINT.Set <session>". The first two carry no session, hence their
			// trailing space.
			var session = seen[2].Split(' ')[1];
			Assert.NotEmpty(session);
			Assert.Equal(new[] { "PRINT.End ", "PRINT.Begin ", $"PRINT.Set {session}", $"PRINT.SetBitmap {session}", $"PRINT.Print {session}", $"PRINT.End {session}" }, seen);
			using (var expected = new MemoryStream())
			{
				face.Save(expected, ImageFormat.Bmp);
				// The server stores each panel as "{session}_front_{panel}.bmp". Its bytes must
				// equal the BMP encoding of the same bitmap.
				Assert.Equal(expected.ToArray(), File.ReadAllBytes(Path.Combine(espf.Folder, $"{session}_front_{panel}.bmp")));
			}
		}

		[Fact]
		public void PrinterCommandsAndSupervisionAnswer()
		{
			var printer = new CardPrinter();

			Assert.Equal("OK", printer.PullCard());
			Assert.Equal("OK", printer.EjectCard());
			Assert.Equal("OK", printer.ResetPrinter());
			Assert.Equal("READY", printer.GetStatus());
			Assert.Equal("olá", BusinessHelper.SendEcho("olá"));
			Assert.Equal("OK", BusinessHelper.SendCommand(BusinessHelper.Printer, "Rfv", "5000"));
			Assert.Equal("READY", BusinessHelper.PrinterGetState(BusinessHelper.Printer));
			Assert.Equal("OK", BusinessHelper.AddRemoveDevice("Evolis Zenius", true));
			Assert.Equal(new[] { "Evolis Primacy", "Evolis Zenius" }, BusinessHelper.GetSupervisedPrinter("Evolis", "1"));
			Assert.Equal("NONE", BusinessHelper.PrinterGetEvent("Evolis Zenius"));
			Assert.Equal("OK", BusinessHelper.AddRemoveDevice("Evolis Zenius", false));
		}

		[Fact]
		public void AnErrorAnswerComesBackAsItsMessage()
		{
			Assert.Equal("Unknown device: Evolis Badgy", BusinessHelper.GetStatus("Evolis Badgy"));
		}

		[Fact]
		public void HarmlessMistakesThrow()
		{
			Assert.Equal("Parâmetros inválidos", Assert.Throws<Exception>(() => new CardPrinter().Print((Card)null)).Message);
			Assert.Throws<NullReferenceException>(() => BusinessHelper.PrinterGetEvent(""));
			// Both mistakes throw before anything reaches the server.
			Assert.Empty(espf.TakeRequests());
		}
	}
}
