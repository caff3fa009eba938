using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Renvavex.Printing.Tests
{
	/// <summary>Runs a print job and reads back the text of the PDFs that cups-pdf made of it.</summary>
	public static class PrintedPdf
	{
		static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");
		static readonly object Lock = new object();

		public static string Text(Action print, int expectedFiles = 1, int waitMs = 15000)
		{
			lock (Lock)
			{
				var before = new HashSet<string>(Files());
				print();
				var found = new List<string>();
				var watch = Stopwatch.StartNew();
				while (watch.ElapsedMilliseconds < waitMs)
				{
					found = Files().Where(f => !before.Contains(f)).ToList();
					if (found.Count >= expectedFiles && found.All(Complete)) break;
					Thread.Sleep(200);
				}
				if (expectedFiles == 0) Thread.Sleep(0);
				return string.Join("\n", found.OrderBy(File.GetLastWriteTimeUtc).Select(ToText));
			}
		}

		static IEnumerable<string> Files() => Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.pdf") : new string[0];

		static bool Complete(string file) => new FileInfo(file).Length > 0 && File.ReadAllText(file).TrimEnd().EndsWith("%%EOF");

		static string ToText(string file)
		{
			var process = Process.Start(new ProcessStartInfo("pdftotext", $"-layout \"{file}\" -") { RedirectStandardOutput = true, UseShellExecute = false });
			var text = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return text;
		}
	}
}
