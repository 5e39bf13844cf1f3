/*
 * Checks a store receipt with the game's backend before the purchase is awarded. The request JSON
 * (ValidateRequestApple / ValidateRequestGoogle) is posted through DalmelixAPI.CallLambda to
 * "validate/<store>" ("validate/apple", "validate/google"). The server answers
 * {"Status":0,"Data":{"IsTest":false}} for a receipt it verified and a non-zero Status with an
 * ErrorMessage for one it refuses. No answer, or one that cannot be read, gives a failed result
 * (Status -1), so nothing is awarded without the server.
 */
using System;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix.API
{
	public class DalmelixPurchaseValidator : WelrinorSingleton<DalmelixPurchaseValidator>
	{
		private const string API_PATH = "validate/";

		public enum STORE
		{
			APPLE,
			GOOGLE
		}

		/// <summary>
		/// The server's answer to one validation, with the caller's own data (MyData) attached.
		/// </summary>
		public class DalmelixValidationResult
		{
			/// <summary>
			/// What the server found out about a verified receipt.
			/// </summary>
			public class ServerData
			{
				public bool IsTest { get; set; }
			}

			/// <summary>
			/// 0 when the server accepted the receipt; -1 when no readable answer came back.
			/// </summary>
			public int Status { get; set; }
			public string ErrorMessage { get; set; }
			public ServerData Data { get; set; }

			[JsonIgnore]
			public object MyData { get; set; }

			public bool IsSuccess
			{
				get { return Status == 0 && string.IsNullOrEmpty(ErrorMessage); }
			}

			/// <summary>
			/// Accepted, and the server sent what it verified with the store.
			/// </summary>
			public bool IsVerifiedSuccess
			{
				get { return IsSuccess && Data != null; }
			}

			public bool IsTest
			{
				get { return Data != null && Data.IsTest; }
			}

			public string ToJson()
			{
				return JsonConvert.SerializeObject(this, Formatting.None, new JsonSerializerSettings {
					NullValueHandling = NullValueHandling.Ignore
				});
			}
		}

		/// <summary>
		/// Nothing to prepare: each validation is a single request.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Sends a ready request JSON for the store and hands the answer to callback.
		/// </summary>
		public void ValidatePurchase(STORE store, string json, Action<DalmelixValidationResult> callback)
		{
			ValidatePurchase(store, json, callback, null);
		}

		public void ValidatePurchaseGoogle(string txId, string purchaseJson, string signature, string androidProductId, string productId, float price, string currency, Action<DalmelixValidationResult> cb, int level, int maxLevel, object customData)
		{
			ValidateRequestGoogle request = new ValidateRequestGoogle(txId, purchaseJson, signature, androidProductId, productId, price, currency, null, null);
			request.Set(txId, androidProductId, productId, price, currency, level, maxLevel);
			ValidatePurchase(STORE.GOOGLE, request.ToJson(), cb, customData);
		}

		private void ValidatePurchase(STORE store, string json, Action<DalmelixValidationResult> callback, object customData)
		{
			string path = API_PATH + store.ToString().ToLowerInvariant();
			StartCoroutine(DalmelixAPI.Instance.CallLambda(path, json, (bool success, string message) =>
			{
				DalmelixValidationResult result = success ? Read(message) : Failed(message);
				result.MyData = customData;
				if (callback != null)
				{
					callback(result);
				}
			}));
		}

		private static DalmelixValidationResult Read(string json)
		{
			try
			{
				DalmelixValidationResult result = JsonConvert.DeserializeObject<DalmelixValidationResult>(json);
				if (result != null)
				{
					return result;
				}
			}
			catch (Exception e)
			{
				WelrinorLog.Warn("DalmelixPurchaseValidator: unreadable answer: " + e.Message);
			}
			return Failed("Invalid response");
		}

		private static DalmelixValidationResult Failed(string error)
		{
			return new DalmelixValidationResult {
				Status = -1,
				ErrorMessage = string.IsNullOrEmpty(error) ? "No response" : error
			};
		}
	}
}
