// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the events exist; no message or token arrives here.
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
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
	}
}
