// Stand-in for the AWS Mobile SDK for Unity (Amazon.*): configuration is plain data; Cognito gives a local identity id kept in PlayerPrefs, and for a provider login the identity the pool (the server stand-in) linked to that login; Lambda calls go to the in-process game server (ServerStandIn.GameServer.InvokeLambda) and answer through the callback at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace Amazon
{
	public enum LoggingOptions { None, UnityLogger }
	public enum ResponseLoggingOption { Never, OnError, Always }
	public enum LogMetricsFormatOption { StandardFormat, JSON }

	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");
		public string SystemName { get; private set; }
		RegionEndpoint(string name) { SystemName = name; }
	}

	public static class AWSConfigs
	{
		public static Util.LoggingConfig LoggingConfig { get; } = new Util.LoggingConfig();
	}

	public static class UnityInitializer
	{
		public static void AttachToGameObject(GameObject gameObject) { }
	}
}

namespace Amazon.Util
{
	public class LoggingConfig
	{
		public LoggingOptions LogTo { get; set; }
		public bool LogMetrics { get; set; }
		public ResponseLoggingOption LogResponses { get; set; }
		public int LogResponsesSizeLimit { get; set; }
		public LogMetricsFormatOption LogMetricsFormat { get; set; }
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials { }

	public class AmazonServiceResult<TRequest, TResponse>
	{
		public TRequest Request { get; internal set; }
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject);
}

namespace Amazon.CognitoIdentity
{
	public class AmazonCognitoIdentityResult<TResponse>
	{
		public TResponse Response { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public delegate void AmazonCognitoIdentityCallback<TResponse>(AmazonCognitoIdentityResult<TResponse> result);

	public class CognitoAWSCredentials : Runtime.AWSCredentials
	{
		readonly string prefsKey;
		readonly RegionEndpoint region;
		readonly Dictionary<string, string> logins = new Dictionary<string, string>();

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			this.region = region;
			prefsKey = "CognitoIdentity.IdentityId." + identityPoolId;
		}

		public int LoginsCount => logins.Count;
		public bool ContainsProvider(string providerName) => logins.ContainsKey(providerName);
		public void AddLogin(string providerName, string token) { logins[providerName] = token; }
		public void RemoveLogin(string providerName) { logins.Remove(providerName); }
		public void ClearCredentials() { }
		public void ClearIdentityCache() { PlayerPrefs.DeleteKey(prefsKey); }

		public void GetIdentityIdAsync(AmazonCognitoIdentityCallback<string> callback)
		{
			string id = PlayerPrefs.GetString(prefsKey, string.Empty);
			if (string.IsNullOrEmpty(id)) id = region.SystemName + ":" + Guid.NewGuid();
			// The pool checks each login with its provider (a Facebook token names its user) and answers the identity linked to it.
			foreach (var login in logins)
				id = ServerStandIn.GameServer.CognitoIdentity(login.Key + "|" + (Facebook.Unity.FB.TokenOwner(login.Value) ?? login.Value), id);
			PlayerPrefs.SetString(prefsKey, id);
			PlayerPrefs.Save();
			callback(new AmazonCognitoIdentityResult<string> { Response = id });
		}
	}
}

namespace Amazon.CognitoIdentity.Model
{
	public class NotAuthorizedException : Exception
	{
		public NotAuthorizedException(string message) : base(message) { }
	}
}

namespace Amazon.Lambda.Model
{
	public class InvokeRequest
	{
		public string FunctionName { get; set; }
		public string Payload { get; set; }
	}

	public class InvokeResponse
	{
		public MemoryStream Payload { get; internal set; }
		public int StatusCode { get; internal set; }
	}
}

namespace Amazon.Lambda
{
	using Amazon.Lambda.Model;
	using Amazon.Runtime;

	public interface IAmazonLambda
	{
		void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback);
	}

	public class AmazonLambdaClient : IAmazonLambda
	{
		public AmazonLambdaClient(AWSCredentials credentials, RegionEndpoint region) { }

		public void InvokeAsync(InvokeRequest request, AmazonServiceCallback<InvokeRequest, InvokeResponse> callback)
		{
			var result = new AmazonServiceResult<InvokeRequest, InvokeResponse> { Request = request };
			try
			{
				string payload = ServerStandIn.GameServer.InvokeLambda(request.FunctionName, request.Payload);
				result.Response = new InvokeResponse { StatusCode = 200, Payload = new MemoryStream(Encoding.UTF8.GetBytes(payload ?? string.Empty)) };
			}
			catch (Exception e) { result.Exception = e; }
			callback?.Invoke(result);
		}
	}
}
