using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Renvavex.WeighingScale.Tests
{
	/// <summary>socat makes a pseudo-terminal pair: the adapter opens one end, the test writes the scale's frames to the other.</summary>
	public class WeighingScaleAdapterTests : IDisposable
	{
		readonly string folder = Directory.CreateTempSubdirectory("scale").FullName;
		readonly Process socat;
		readonly BlockingCollection<double> weights = new BlockingCollection<double>();
		readonly FileStream scale;

		public WeighingScaleAdapterTests()
		{
			// The kiosk's culture, where "." separates thousands: the scale's frames still read with a decimal point.
			CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
			string port = Path.Combine(folder, "A"), end = Path.Combine(folder, "B");
			// "-d -d" makes socat log to stderr, including the line awaited below.
			socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={port} pty,raw,echo=0,link={end}") { RedirectStandardError = true });
			// Spins until socat reports that both links are ready. If stderr ends first, ReadLine
			// gives null, the comparison is false, and the loop stops too.
			while (socat.StandardError.ReadLine()?.Contains("starting data transfer loop") == false) { }
			// The adapter opens its end before the test opens the other one for writing.
			WeighingScaleFactory.Create(port).OnWeigthReaded += (sender, data) => weights.Add(data.Value);
			scale = new FileStream(end, FileMode.Open, FileAccess.Write);
		}

		public void Dispose()
		{
			scale.Dispose();
			socat.Kill();
			socat.WaitForExit();
			Directory.Delete(folder, true);
		}

		void Write(string data)
		{
			scale.Write(Encoding.ASCII.GetBytes(data));
			scale.Flush();
		}

		double Take()
		{
			// Each weight must arrive within 5 s or the test fails.
			Assert.True(weights.TryTake(out var weight, 5000), "no weight read");
			return weight;
		}

		double Send(string frame)
		{
			Write(frame);
			return Take();
		}

		[Fact]
		public void ReadsEachWeightTheScaleSends()
		{
			// A frame is "P", the weight with a decimal point, then a carriage return:
			// "P001.250\r" reads 1.25.
			Assert.Equal(1.25, Send("P001.250\r"));
			Assert.Equal(12.5, Send("P012.500\r"));
		}

		[Fact]
		public void FrameSplitAcrossReadsAndFramesInOneReadEachReadWhole()
		{
			// Half a frame, with a pause so it arrives as its own read. The rest then completes
			// it.
			Write("P00");
			Thread.Sleep(300);
			Assert.Equal(1.25, Send("1.250\r"));

			// Two frames in one write give two weights, in the order sent.
			Write("P012.500\rP000.750\r");
			Assert.Equal(12.5, Take());
			Assert.Equal(0.75, Take());
		}

		[Fact]
		public void FrameItCannotParseReadsTheLastWeightAgain()
		{
			Assert.Equal(1.25, Send("P001.250\r"));
			// A frame that cannot be parsed still raises an event, carrying the previous weight.
			Assert.Equal(1.25, Send("P0x1.2\r"));
		}
	}
}
