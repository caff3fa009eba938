// Stand-in for the Evolis print service (ESPF), which drives an Evolis card printer: a device that can't be had here.
// Usage: mono EspfServer.exe <port> <folder>. Listens on 127.0.0.1:<port>, reads one JSON-RPC 2.0 request per
// connection (it ends where its JSON object ends), answers {"result": ...} or {"error": {code, message}} in two packets
// and closes the connection, writes a line
// "<method> <session>" to standard output for each request, and saves each card face of PRINT.SetBitmap in <folder>.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace EspfServer
{
	public static class Program
	{
		static readonly HashSet<string> Sessions = new HashSet<string>();
		static readonly List<string> SupervisedDevices = new List<string> { "Evolis Primacy" };
		static int lastSession;

		public static void Main(string[] args)
		{
			var folder = args[1];
			Directory.CreateDirectory(folder);
			var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
			listener.Start();
			Console.WriteLine("listening");

			while (true)
			{
				using (var client = listener.AcceptTcpClient())
				{
					var stream = client.GetStream();
					var request = JObject.Parse(ReadObject(stream));
					var answer = new JObject { ["jsonrpc"] = "2.0", ["id"] = request["id"] };
					var p = request["params"] as JObject ?? new JObject();
					Console.WriteLine(request.Value<string>("method") + " " + p.Value<string>("session"));

					try
					{
						answer["result"] = Answer(request.Value<string>("method"), p, folder);
					}
					catch (EspfException e)
					{
						answer["error"] = new JObject { ["code"] = e.Code, ["message"] = e.Message };
					}

					// The answer goes out in two packets, the second a moment later, as a longer answer may over a network.
					var bytes = Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None));
					stream.Write(bytes, 0, bytes.Length / 2);
					System.Threading.Thread.Sleep(50);
					stream.Write(bytes, bytes.Length / 2, bytes.Length - bytes.Length / 2);
				}
			}
		}

		static string Answer(string method, JObject p, string folder)
		{
			string session = p.Value<string>("session"), device = p.Value<string>("device");

			switch (method)
			{
				case "PRINT.Begin":
					var id = "JOB" + (++lastSession).ToString("D6");
					Sessions.Add(id);
					return id;
				case "PRINT.End" when session == null && device != null:
					Sessions.Clear();
					return "OK";
				case "PRINT.Set":
				case "PRINT.SetBitmap":
				case "PRINT.Print":
				case "PRINT.End":
					if (!Sessions.Contains(session ?? ""))
						throw new EspfException(-32001, "Unknown session: " + session);
					if (method == "PRINT.SetBitmap")
					{
						var data = p.Value<string>("data") ?? "";
						File.WriteAllBytes(Path.Combine(folder, $"{session}_{p.Value<string>("face")}_{p.Value<string>("panel")}.bmp"), Convert.FromBase64String(data.Substring(data.IndexOf(':') + 1)));
					}
					if (method == "PRINT.End")
						Sessions.Remove(session);
					return "OK";
				case "CMD.SendCommand":
					return p.Value<string>("command") == null ? throw new EspfException(-32602, "Missing command") : "OK";
				case "CMD.ResetCom":
					return "OK";
				case "CMD.GetStatus":
				case "SUPERVISION.GetState":
					return Supervised(device) ? (Sessions.Count > 0 ? "PRINTING" : "READY") : throw new EspfException(-32002, "Unknown device: " + device);
				case "ECHO.Echo":
					return p.Value<string>("data");
				case "SUPERVISION.List":
					return string.Join(";", SupervisedDevices.Where(d => d.StartsWith(device ?? "")));
				case "SUPERVISION.AddDevice":
					if (!Supervised(device)) SupervisedDevices.Add(device);
					return "OK";
				case "SUPERVISION.RemoveDevice":
					SupervisedDevices.Remove(device);
					return "OK";
				case "SUPERVISION.GetEvent":
				case "SUPERVISION.SetEvent":
					return Supervised(device) ? (method == "SUPERVISION.GetEvent" ? "NONE" : "OK") : throw new EspfException(-32002, "Unknown device: " + device);
				default:
					throw new EspfException(-32601, "Method not found: " + method);
			}
		}

		static bool Supervised(string device) => SupervisedDevices.Contains(device ?? "");

		static string ReadObject(Stream stream)
		{
			var text = new StringBuilder();
			int depth = 0, c;
			bool inString = false, escaped = false;

			while ((c = stream.ReadByte()) >= 0)
			{
				text.Append((char)c);
				if (escaped) escaped = false;
				else if (inString) { escaped = c == '\\'; inString = c != '"'; }
				else if (c == '"') inString = true;
				else if (c == '{') depth++;
				else if (c == '}' && --depth == 0) break;
			}

			return Encoding.UTF8.GetString(text.ToString().Select(ch => (byte)ch).ToArray());
		}

		class EspfException : Exception
		{
			public EspfException(int code, string message) : base(message) { Code = code; }
			public int Code { get; }
		}
	}
}
