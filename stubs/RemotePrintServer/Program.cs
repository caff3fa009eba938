// Stands in for the remote print server that the kiosk sends order summaries to (RemotePrintServiceAdapter).
// Usage: mono RemotePrintServer.exe PORT FOLDER
// Listens on 127.0.0.1:PORT. POST /api/printer saves the request body as a .json file in FOLDER and answers 200;
// anything else answers 404.
using System;
using System.IO;
using System.Net;

namespace RemotePrintServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			var folder = args[1];
			Directory.CreateDirectory(folder);
			var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
			listener.Start();
			Console.WriteLine("listening");
			while (true)
			{
				var context = listener.GetContext();
				var request = context.Request;
				var response = context.Response;
				if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/api/printer")
				{
					using (var file = File.Create(Path.Combine(folder, DateTime.UtcNow.Ticks + "-" + Guid.NewGuid().ToString("N") + ".json")))
						request.InputStream.CopyTo(file);
					response.StatusCode = 200;
				}
				else
					response.StatusCode = 404;
				response.Close();
			}
		}
	}
}
