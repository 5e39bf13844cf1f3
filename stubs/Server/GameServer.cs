// Stand-in for the game's servers and CDN (in process, no sockets): routes registered by path suffix, else files from Resources/ by URL path, else 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ServerStandIn
{
	public class ServerRequest
	{
		public string Method, Url, Path;
		public Dictionary<string, string> Query, Headers;
		public byte[] Body;
		public string BodyText { get { return Body == null ? "" : Encoding.UTF8.GetString(Body); } }
	}

	public class ServerResponse
	{
		public int StatusCode;
		public byte[] Body;
		public Dictionary<string, string> Headers = new Dictionary<string, string>();
		public string Text { get { return Encoding.UTF8.GetString(Body ?? new byte[0]); } }
		public string Reason { get { return StatusCode == 200 ? "OK" : StatusCode == 404 ? "Not Found" : StatusCode >= 500 ? "Internal Server Error" : "Error"; } }

		public ServerResponse(int statusCode, byte[] body, string contentType = "application/octet-stream")
		{
			StatusCode = statusCode; Body = body ?? new byte[0]; Headers["Content-Type"] = contentType;
		}
		public static ServerResponse FromText(int statusCode, string text, string contentType = "application/json; charset=utf-8")
		{
			return new ServerResponse(statusCode, Encoding.UTF8.GetBytes(text ?? ""), contentType);
		}
	}

	public static partial class GameServer
	{
		private static readonly Dictionary<string, Func<ServerRequest, ServerResponse>> routes = new Dictionary<string, Func<ServerRequest, ServerResponse>>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, Func<string, string>> lambdas = new Dictionary<string, Func<string, string>>();

		// Hook for the game's API: a request whose URL path ends with pathSuffix goes to handler (the longest matching suffix wins).
		public static void Route(string pathSuffix, Func<ServerRequest, ServerResponse> handler) { routes[pathSuffix] = handler; }
		// Hook for the game's Lambda functions: handler gets the payload and returns the response JSON.
		public static void Lambda(string functionName, Func<string, string> handler) { lambdas[functionName] = handler; }

		public static ServerResponse Handle(string method, string url, byte[] body, IDictionary<string, string> headers)
		{
			ServerResponse res;
			try
			{
				var req = new ServerRequest { Method = method, Url = url, Body = body, Headers = new Dictionary<string, string>(headers ?? new Dictionary<string, string>()) };
				string pathAndQuery = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsolutePath + uri.Query : url ?? "";
				int q = pathAndQuery.IndexOf('?');
				req.Path = Uri.UnescapeDataString(q < 0 ? pathAndQuery : pathAndQuery.Substring(0, q));
				req.Query = ParseQuery(q < 0 ? "" : pathAndQuery.Substring(q + 1));
				var route = routes.Where(r => req.Path.EndsWith(r.Key, StringComparison.OrdinalIgnoreCase)).OrderByDescending(r => r.Key.Length).FirstOrDefault();
				res = route.Value != null ? route.Value(req) : ServeFile(req.Path);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				res = ServerResponse.FromText(500, "{\"error\":\"internal\"}");
			}
			UnityEngine.Debug.Log("[server] " + method + " " + url + " -> " + res.StatusCode);
			return res;
		}

		public static string InvokeLambda(string functionName, string payload)
		{
			string result;
			try
			{
				result = lambdas.TryGetValue(functionName ?? "", out var fn) ? fn(payload) : "{\"errorMessage\":\"Function not found: " + functionName + "\",\"errorType\":\"ResourceNotFoundException\"}";
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				result = "{\"errorMessage\":\"" + e.GetType().Name + "\",\"errorType\":\"Unhandled\"}";
			}
			UnityEngine.Debug.Log("[server] lambda " + functionName + " -> " + result);
			return result;
		}

		private static Dictionary<string, string> ParseQuery(string query)
		{
			var d = new Dictionary<string, string>();
			foreach (var part in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int i = part.IndexOf('=');
				d[Uri.UnescapeDataString(i < 0 ? part : part.Substring(0, i))] = i < 0 ? "" : Uri.UnescapeDataString(part.Substring(i + 1).Replace('+', ' '));
			}
			return d;
		}

		// The longest tail of the URL path that names a file under Resources/ is served.
		private static ServerResponse ServeFile(string path)
		{
			string root = UnityEngine.Resources.Root;
			var segs = path.Split('/').Where(s => s.Length > 0 && s != "." && s != "..").ToArray();
			if (Directory.Exists(root))
				for (int i = 0; i < segs.Length; i++)
				{
					string file = Path.Combine(root, Path.Combine(segs.Skip(i).ToArray()));
					if (File.Exists(file)) return new ServerResponse(200, File.ReadAllBytes(file), ContentType(file));
				}
			return ServerResponse.FromText(404, "Not Found", "text/plain");
		}

		private static string ContentType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".json": return "application/json";
				case ".png": return "image/png";
				case ".jpg": case ".jpeg": return "image/jpeg";
				case ".csv": case ".txt": return "text/plain";
				default: return "application/octet-stream";
			}
		}
	}
}
