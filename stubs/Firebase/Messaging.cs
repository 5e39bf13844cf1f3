// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): a handler gets this install's registration token when it subscribes; a push message
// comes from the host (Deliver).
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
	}

	public class FirebaseMessage
	{
		public FirebaseNotification Notification { get; set; }
		public IDictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
		public bool NotificationOpened { get; set; }
	}

	public sealed class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message { get; private set; }
		public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
	}

	public sealed class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; private set; }
		public TokenReceivedEventArgs(string token) { Token = token; }
	}

	public static class FirebaseMessaging
	{
		public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

		static EventHandler<TokenReceivedEventArgs> tokenReceived;
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add { tokenReceived += value; value(null, new TokenReceivedEventArgs(Token)); }
			remove { tokenReceived -= value; }
		}

		// One token an install (a data folder).
		static string Token => "local-fcm-" + Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(UnityEngine.Application.persistentDataPath))).Substring(0, 24).ToLowerInvariant();

		// The host's side: a push message with this data reaches the running app.
		public static void Deliver(IDictionary<string, string> data) =>
			MessageReceived?.Invoke(null, new MessageReceivedEventArgs(new FirebaseMessage { Data = data }));
	}
}
