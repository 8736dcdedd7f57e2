// Stand-in for the content web service, a small server on this machine: JSON-RPC syncContent at
// <WS_URL>/Db/Sqlite/, and plain GETs of its files under <WS_URL>/files/ with Content-Length. Its
// database is made from content/content.sql at start, {URL} in it standing for that files address.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public class ContentService
{
	readonly string folder = Path.Combine(AppContext.BaseDirectory, "content");
	readonly TcpListener listener;
	readonly int version;
	readonly string database, files;

	// The service's URL, with the port it listens on (port 0 in wsUrl takes a free one).
	public readonly string WsUrl;

	public ContentService(string wsUrl, int version)
	{
		this.version = version;
		var uri = new Uri(wsUrl);
		listener = new TcpListener(IPAddress.Loopback, uri.Port);
		listener.Start();
		var port = ((IPEndPoint)listener.LocalEndpoint).Port;
		WsUrl = new UriBuilder(uri) { Port = port }.Uri.ToString().TrimEnd('/');
		files = WsUrl + "/files/";
		database = Path.Combine(Path.GetTempPath(), "contentws-" + port, "Content.db");
		Directory.CreateDirectory(Path.GetDirectoryName(database));
		File.Delete(database);
		using (var connection = new SQLite.SQLiteConnection(database))
			foreach (var statement in File.ReadAllText(Path.Combine(folder, "content.sql")).Replace("{URL}", files).Split(';'))
				if (statement.Trim().Length > 0) connection.Execute(statement);
		Task.Run(() => { while (true) { var client = listener.AcceptTcpClient(); Task.Run(() => Handle(client)); } });
	}

	void Handle(TcpClient client)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			var reader = new StreamReader(stream, Encoding.UTF8);
			var request = reader.ReadLine()?.Split(' ');
			if (request == null) return;
			int length = 0;
			for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
				if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
			var body = new char[length];
			reader.ReadBlock(body, 0, length);

			var path = new Uri(new Uri(WsUrl), request[1]).AbsolutePath;
			var name = Path.GetFileName(path);
			var file = name == "Content.db" ? database : Path.Combine(folder, name);
			byte[] reply = null;
			if (request[0] == "POST" && path.EndsWith("/Db/Sqlite/")) reply = Encoding.UTF8.GetBytes(Rpc(JObject.Parse(new string(body))).ToString());
			else if (request[0] == "GET" && path.StartsWith(new Uri(files).AbsolutePath) && File.Exists(file)) reply = File.ReadAllBytes(file);
			var head = reply == null ? "404 Not Found" : "200 OK";
			reply = reply ?? new byte[0];
			stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n"));
			stream.Write(reply);
		}
	}

	JObject Rpc(JObject request)
	{
		var reply = new JObject { ["jsonrpc"] = "2.0", ["id"] = request["id"] };
		if ((string)request["method"] != "syncContent")
		{
			reply["error"] = new JObject { ["code"] = -32601, ["message"] = "Method not found" };
			return reply;
		}
		reply["result"] = new JObject
		{
			["db"] = new JObject
			{
				["download_url"] = files + "Content.db",
				["db_version"] = version,
				["db_timestamp"] = new DateTimeOffset(File.GetLastWriteTimeUtc(database)).ToUnixTimeSeconds(),
				["db_md5"] = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(database))).ToLower()
			}
		};
		return reply;
	}
}
