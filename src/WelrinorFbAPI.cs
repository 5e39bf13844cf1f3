/*
 * Wraps Facebook Graph API calls with a response cache and reports each outcome as a success flag
 * plus the raw response text.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using Welrinor;

public class WelrinorFbResult
{
	public bool IsSuccess;
	public string Data;
	
	public WelrinorFbResult(bool success, string rawData)
	{
		IsSuccess = success;
		Data = rawData;
	}
}
public class WelrinorFbAPI
{
	private static string GetQueryKey(string query, Facebook.Unity.HttpMethod method)
	{
		// Prefixing the HTTP method keeps a GET and a POST to the same query in separate cache
		// entries.
		return method.ToString()+"|||||"+query;
	}
	
	public static void API(string query, Facebook.Unity.HttpMethod method, Action<WelrinorFbResult> callback, int cacheHours = 0)
	{
		string key = GetQueryKey(query, method);
        // A cache hit answers synchronously, without a network request.
        if (WelrinorSingleton<WebCacher>.Instance.HasCache(key)){
			callback(new WelrinorFbResult(true, WelrinorSingleton<WebCacher>.Instance.GetCache(key)));
        }else {
            Facebook.Unity.FB.API(query, method, (res) => {
                // Only successful, non-cancelled responses are cached, for cacheHours. Failures
                // pass an empty Data and leave the cache untouched.
                if (!res.Cancelled && string.IsNullOrEmpty(res.Error))
                {
                    WelrinorSingleton<WebCacher>.Instance.AddToCache(key, res.RawResult, cacheHours);
                    callback(new WelrinorFbResult(true, res.RawResult));
                }
                else {
                    Debug.LogWarning("Fb Error: "+res.Error+ " for "+query);
                    callback(new WelrinorFbResult(false, string.Empty));
                }
            });
        }
	}
}
