// Stand-in for the game's server (can't be had here): answers /api/<path> with data/<path>.json in the
// envelope the client parses, serves the other files under data/ as they are, 404 otherwise; 127.0.0.1 only.
// While the member's story is on (--member, or from a join_first_team* reply until a signup), data/member/<path>.json
// answers instead of data/<path>.json where it exists.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace GameServer
{
	public static class Program
	{
		static bool member;

		public static int Main(string[] args)
		{
			member = Array.IndexOf(args, "--member") >= 0;
			int port = 8080;
			string data = Path.Combine(AppContext.BaseDirectory, "data");
			for (int i = 0; i + 1 < args.Length; i++) {
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				if (args[i] == "--data") data = args[i + 1];
			}
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (data: " + data + ")");
			while (true) {
				var context = listener.GetContext();
				try {
					Answer(context, data);
				} catch (Exception e) {
					Console.WriteLine("error: " + e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		static void Answer(HttpListenerContext context, string data)
		{
			var request = context.Request;
			string body = "";
			if (request.HasEntityBody) {
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
			}
			string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
			Console.WriteLine(request.HttpMethod + " /" + path + " " + request.Url.Query.TrimStart('?') + " " + body);

			bool api = path.StartsWith("api/");
			if (path == "api/signup") member = false;
			string file = Path.GetFullPath(Path.Combine(data, api ? path.Substring(4) + ".json" : path));
			string memberFile = Path.GetFullPath(Path.Combine(data, "member", path.Length > 4 ? path.Substring(4) + ".json" : ""));
			if (api && member && File.Exists(memberFile)) file = memberFile;
			if (path.StartsWith("api/join_first_team")) member = true;
			bool inside = file.StartsWith(Path.GetFullPath(data) + Path.DirectorySeparatorChar);
			byte[] answer = null;
			if (inside && api && File.Exists(file)) {
				long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				string envelope = "{\"status\":200,\"error\":0,\"timestamp\":" + now + ",\"result\":" + File.ReadAllText(file) + "}";
				answer = Encoding.UTF8.GetBytes(envelope);
				context.Response.ContentType = "application/json; charset=utf-8";
			} else if (inside && File.Exists(file)) {
				answer = File.ReadAllBytes(file);
			}
			if (answer == null) {
				context.Response.StatusCode = 404;
				return;
			}
			context.Response.StatusCode = 200;
			context.Response.ContentLength64 = answer.Length;
			context.Response.OutputStream.Write(answer, 0, answer.Length);
		}
	}
}
