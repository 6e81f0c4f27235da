// Stands in for the partner ad server: a plain HTTP server on this machine (127.0.0.1, a free port). Run as the
// host's HTTP proxy it takes the absolute-URI requests for the game's own ad URL. A POST to .../delivery with
// provider-id, device-id, salt and sign answers one ad as JSON (400 when a field is missing or empty); a GET of
// .../icon.png serves the ad's icon, a PNG made here. Down makes every request answer 503; Handled counts the answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

/// <summary>
/// Serve accepts connections until Dispose stops the listener, which ends its accept loop; each
/// connection is handled on its own task, which reads one request, writes one response with
/// Connection: close and then closes the connection.
/// </summary>
public class AdServer : IDisposable
{
	public const int IconSize = 64;
	readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
	int _served;
	public bool Down;
	public int Handled;

	public AdServer()
	{
		_listener.Start();
		Task.Run(Serve);
	}

	public string Url => "http://127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;

	async Task Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = await _listener.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Handle(client));
		}
	}

	void Handle(TcpClient client)
	{
		using (client)
		using (NetworkStream stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.Latin1);
			string[] line = (reader.ReadLine() ?? "").Split(' ');
			var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (string h = reader.ReadLine(); !string.IsNullOrEmpty(h); h = reader.ReadLine())
				headers[h.Substring(0, h.IndexOf(':'))] = h.Substring(h.IndexOf(':') + 1).Trim();
			char[] body = new char[headers.TryGetValue("Content-Length", out string n) ? int.Parse(n) : 0];
			reader.ReadBlock(body, 0, body.Length);
			string host = headers.TryGetValue("Host", out string hv) ? hv : "127.0.0.1";
			string path = line.Length < 3 ? "" : new Uri(new Uri("http://" + host), line[1]).AbsolutePath;

			int status = 404;
			string type = "text/plain";
			byte[] content = Encoding.UTF8.GetBytes("not found");
			if (Down)
			{
				status = 503;
				content = Encoding.UTF8.GetBytes("down");
			}
			else if (line[0] == "POST" && path.EndsWith("/delivery"))
			{
				var form = new Dictionary<string, string>();
				foreach (string pair in new string(body).Split('&'))
				{
					string[] kv = pair.Split('=', 2);
					form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
				}
				string missing = Array.Find(new[] { "provider-id", "device-id", "salt", "sign" }, f => !form.ContainsKey(f) || form[f] == "");
				status = missing == null ? 200 : 400;
				content = Encoding.UTF8.GetBytes(missing != null ? "missing " + missing : JsonConvert.SerializeObject(new
				{
					id = (++_served).ToString(),
					title = "Partner game",
					link = "market://details?id=com.example.partner",
					description = "An ad for " + form["device-id"],
					icon = "http://" + host + path.Substring(0, path.LastIndexOf('/')) + "/icon.png",
					revision = "1"
				}));
				if (missing == null) type = "application/json";
			}
			else if (line[0] == "GET" && path.EndsWith("/icon.png"))
			{
				status = 200;
				type = "image/png";
				content = Png(IconSize, IconSize);
			}

			byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 503 ? "Service Unavailable" : "Not Found")
				+ "\r\nContent-Type: " + type + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head);
			stream.Write(content);
			Interlocked.Increment(ref Handled);
		}
	}

	// A plain grey RGB image.
	static byte[] Png(int width, int height)
	{
		byte[] raw = new byte[(width * 3 + 1) * height];
		for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (width * 3 + 1) == 0 ? 0 : 128);
		var idat = new MemoryStream();
		using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) z.Write(raw);
		var png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
		var ihdr = new MemoryStream();
		ihdr.Write(BigEndian(width));
		ihdr.Write(BigEndian(height));
		ihdr.Write(new byte[] { 8, 2, 0, 0, 0 });
		Chunk(png, "IHDR", ihdr.ToArray());
		Chunk(png, "IDAT", idat.ToArray());
		Chunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void Chunk(Stream s, string type, byte[] data)
	{
		byte[] typed = new byte[4 + data.Length];
		Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
		data.CopyTo(typed, 4);
		uint crc = 0xFFFFFFFF;
		foreach (byte b in typed)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		s.Write(BigEndian(data.Length));
		s.Write(typed);
		s.Write(BigEndian((int)~crc));
	}

	static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

	public void Dispose() => _listener.Stop();
}
