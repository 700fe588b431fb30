// Stand-in for the game's server and its CDN: the game socket (TCP) and the CDN files (HTTP), both on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Farm;

namespace GameServer
{
	public class GameServerHost
	{
		public static bool DmsOn, DmsGoogleOn, DmsZaloOn, HasCheat, EventsOn;
		public static TextWriter Log;
		public int TcpPort, HttpPort;
		internal readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
		TcpListener tcp, http;
		readonly List<TcpClient> clients = new List<TcpClient>();
		readonly List<BinaryWriter> games = new List<BinaryWriter>();
		volatile bool running;

		public void Start(int tcpPort, int httpPort)
		{
			tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			http = new TcpListener(IPAddress.Loopback, httpPort);
			tcp.Start();
			http.Start();
			TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			HttpPort = ((IPEndPoint)http.LocalEndpoint).Port;
			running = true;
			Accept(tcp, ServeGame);
			Accept(http, ServeHttp);
		}

		public void Stop()
		{
			running = false;
			tcp?.Stop();
			http?.Stop();
			lock (clients) {
				foreach (TcpClient c in clients) c.Close();
				clients.Clear();
			}
		}

		void Accept(TcpListener listener, Action<TcpClient> serve)
		{
			new Thread(() => {
				while (running) {
					TcpClient c;
					try { c = listener.AcceptTcpClient(); } catch (Exception) { return; }
					lock (clients) clients.Add(c);
					new Thread(() => {
						try { serve(c); }
						catch (Exception e) when (!(e is IOException || e is ObjectDisposedException || e is SocketException)) { Log?.WriteLine("connection failed: " + e.Message); }
						catch (Exception) { }
						finally { lock (clients) clients.Remove(c); c.Close(); }
					}) { IsBackground = true }.Start();
				}
			}) { IsBackground = true }.Start();
		}

		// frame: int32 length of what follows, int16 command id, message bytes; a reply carries its request's id
		void ServeGame(TcpClient c)
		{
			NetworkStream s = c.GetStream();
			BinaryReader r = new BinaryReader(s);
			BinaryWriter w = new BinaryWriter(s);
			Session session = new Session { Host = this, Writer = w };
			lock (games) games.Add(w);
			try {
				while (running) {
					int length = r.ReadInt32();
					short id = r.ReadInt16();
					byte[] body = r.ReadBytes(length - 2);
					if (body.Length < length - 2) return;
					byte[] reply = Commands.Handle(session, id, body);
					if (reply == null) return;
					Send(w, id, reply);
				}
			} finally {
				lock (games) games.Remove(w);
			}
		}

		internal static void Send(BinaryWriter w, short id, byte[] message)
		{
			lock (w) {
				w.Write(message.Length + 2);
				w.Write(id);
				w.Write(message);
				w.Flush();
			}
		}

		// a server push (a broadcast message, a notice) to every connected game, under the push's own command id
		public void Push(CommandId id, object message)
		{
			MemoryStream m = new MemoryStream();
			message.GetType().GetMethod("Serialize", new[] { typeof(Stream), message.GetType() }).Invoke(null, new object[] { m, message });
			lock (games) foreach (BinaryWriter w in games) Send(w, (short)id, m.ToArray());
		}

		// the CDN, reached as a proxy ("GET http://host/path HTTP/1.1") or directly ("GET /path HTTP/1.1"), for any host name
		void ServeHttp(TcpClient c)
		{
			NetworkStream s = c.GetStream();
			StreamReader r = new StreamReader(s, Encoding.ASCII);
			string[] request = (r.ReadLine() ?? string.Empty).Split(' ');
			while (!string.IsNullOrEmpty(r.ReadLine())) { }
			string path = request.Length > 1 ? request[1].Split('?')[0] : string.Empty;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = Path.Combine(Data.Dir, "cdn", name);
			byte[] body = null;
			if (name == "server_android_v027.json") {
				body = Encoding.UTF8.GetBytes("[{\"host\":\"127.0.0.1\",\"port\":\"" + TcpPort + "\"}]");
			} else if (name.Length > 0 && !name.StartsWith(".") && File.Exists(file)) {
				body = File.ReadAllBytes(file);
			}
			Log?.WriteLine("http " + path + (body == null ? " 404" : " 200"));
			string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: "
				+ (name.EndsWith(".json") ? "application/json" : "text/plain") + "\r\nContent-Length: " + (body?.Length ?? 0) + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			s.Write(h, 0, h.Length);
			if (body != null) s.Write(body, 0, body.Length);
			s.Flush();
		}
	}
}
