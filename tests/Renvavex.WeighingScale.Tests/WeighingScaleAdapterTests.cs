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
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			string port = Path.Combine(folder, "A"), end = Path.Combine(folder, "B");
			socat = Process.Start(new ProcessStartInfo("socat", $"-d -d pty,raw,echo=0,link={port} pty,raw,echo=0,link={end}") { RedirectStandardError = true });
			while (socat.StandardError.ReadLine()?.Contains("starting data transfer loop") == false) { }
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

		double Send(string frame)
		{
			scale.Write(Encoding.ASCII.GetBytes(frame));
			scale.Flush();
			Assert.True(weights.TryTake(out var weight, 5000), "no weight read");
			return weight;
		}

		[Fact]
		public void ReadsEachWeightTheScaleSends()
		{
			Assert.Equal(1.25, Send("P001.250\r"));
			Assert.Equal(12.5, Send("P012.500\r"));
		}

		[Fact]
		public void FrameItCannotParseReadsZero()
		{
			Assert.Equal(0, Send("P0x1.2\r"));
		}
	}
}
