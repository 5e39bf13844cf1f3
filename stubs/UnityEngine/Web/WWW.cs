// Stand-in for Unity's WWW (no sockets): each request goes to the in-process game server (stubs/Server) and is done from the next frame on.
using System;
using System.Collections.Generic;
using System.Text;
using ServerStandIn;

namespace UnityEngine
{
	[Obsolete("Use UnityWebRequest")]
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private readonly ServerResponse response;
		private readonly int startFrame;
		private Texture2D tex;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			startFrame = Time.frameCount;
			response = GameServer.Handle(postData == null ? "GET" : "POST", url, postData, headers ?? new Dictionary<string, string>());
		}

		public string url { get; private set; }
		public bool isDone { get { return Time.frameCount > startFrame; } }
		public override bool keepWaiting { get { return !isDone; } }
		public byte[] bytes { get { return isDone ? response.Body : new byte[0]; } }
		public string text { get { return isDone ? response.Text : ""; } }
		public string error { get { return !isDone || (response.StatusCode >= 200 && response.StatusCode < 300) ? null : response.StatusCode + " " + response.Reason; } }

		public Texture2D texture
		{
			get
			{
				if (tex == null) { tex = new Texture2D(2, 2); if (error == null) tex.LoadImage(bytes); }
				return tex;
			}
		}

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : System.Web.HttpUtility.UrlEncode(s, e); }
		public void Dispose() { }
	}
}

