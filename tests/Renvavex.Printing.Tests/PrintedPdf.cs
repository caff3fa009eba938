using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace Renvavex.Printing.Tests
{
	/// <summary>Runs a print job and reads back the PDFs that cups-pdf made of it: their text and how many images they hold.</summary>
	public static class PrintedPdf
	{
		/// <summary>
		/// cups-pdf writes its files under $HOME/PDF. Without HOME this becomes the relative folder
		/// "PDF".
		/// </summary>
		static readonly string Folder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "", "PDF");
		static readonly object Lock = new object();

		public static (string Text, int Images, int Files) Print(Action print, int expectedFiles = 1)
		{
			// Only one job at a time, so a PDF from one test is never counted by another.
			lock (Lock)
			{
				// PDFs that already exist are ignored. Only files new to this job are read.
				var before = new HashSet<string>(Files());
				print();
				var found = new List<string>();
				var watch = Stopwatch.StartNew();
				// With expectedFiles 0 the loop always waits the full 3 s, to show that nothing
				// arrives.
				while (watch.ElapsedMilliseconds < (expectedFiles == 0 ? 3000 : 20000))
				{
					found = Files().Where(f => !before.Contains(f)).ToList();
					if (expectedFiles > 0 && found.Count >= expectedFiles && found.All(Complete)) break;
					Thread.Sleep(200);
				}
				var files = found.OrderBy(File.GetLastWriteTimeUtc).ToList();
				// Each line of "pdfimages -list" that contains " image " counts as one image.
				var images = files.Sum(f => Run("pdfimages", $"-list \"{f}\"").Split('\n').Count(l => l.Contains(" image ")));
				return (string.Join("\n", files.Select(f => Run("pdftotext", $"\"{f}\" -"))), images, files.Count);
			}
		}

		static IEnumerable<string> Files() => Directory.Exists(Folder) ? Directory.GetFiles(Folder, "*.pdf") : new string[0];

		/// <summary>
		/// A PDF that is still being written is either empty or does not yet end in "%%EOF".
		/// </summary>
		static bool Complete(string file) => new FileInfo(file).Length > 0 && File.ReadAllText(file).TrimEnd().EndsWith("%%EOF");

		public static string Run(string command, string arguments)
		{
			var process = Process.Start(new ProcessStartInfo(command, arguments) { RedirectStandardOutput = true, UseShellExecute = false });
			var output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output;
		}
	}
}
