/*
 * Checks a HashSet<string> round trip through WelrinorJsonConvert: the set is filled with 1, 2 and
 * 3 plus repeats, serialized, deserialized and tested again, with an error naming the platform
 * logged if the result differs.
 */
using System.Collections.Generic;
using Welrinor;
using UnityEngine;

public class TestJsonConvert : MonoBehaviour
{
	private HashSet<string> data = new HashSet<string>();

	private void Start()
	{
		Debug.Log("TestJsonConvert: " + data.ToWelrinorString());
		data.Clear();
		data.Add("1");
		data.Add("2");
		data.Add("3");
		// Duplicates are ignored by the HashSet, leaving exactly three entries for IsOkay.
		data.Add("1");
		data.Add("3");
		Debug.Log("TestJsonConvert: " + IsOkay(data) + " : Before " + data.ToWelrinorString());
		string text = WelrinorJsonConvert.Serialize(data);
		data = WelrinorJsonConvert.Deserialize<HashSet<string>>(text);
		Debug.Log("TestJsonConvert: " + IsOkay(data) + " : After " + data.ToWelrinorString());
		if (!IsOkay(data))
		{
			Debug.LogError("Json convert failed on " + Application.platform);
			Debug.LogError(IsOkay(data) + " : After " + data.ToWelrinorString());
		}
	}

	private bool IsOkay(HashSet<string> val)
	{
		return val.Contains("1") && val.Contains("2") && val.Contains("3") && val.Count == 3;
	}
}
