// Stands in for IWshRuntimeLibrary (Windows Script Host, COM): a shortcut is a small text file at the shortcut's path
// holding its target, working folder and description.
using System.IO;

namespace IWshRuntimeLibrary
{
	public interface IWshShortcut
	{
		string FullName { get; }
		string TargetPath { get; set; }
		string WorkingDirectory { get; set; }
		string Description { get; set; }
		void Save();
	}

	public class WshShell
	{
		public object CreateShortcut(string pathLink) => new WshShortcut { FullName = pathLink };

		private class WshShortcut : IWshShortcut
		{
			public string FullName { get; set; }
			public string TargetPath { get; set; }
			public string WorkingDirectory { get; set; }
			public string Description { get; set; }

			public void Save() => File.WriteAllText(FullName, $"TargetPath={TargetPath}\nWorkingDirectory={WorkingDirectory}\nDescription={Description}\n");
		}
	}
}
