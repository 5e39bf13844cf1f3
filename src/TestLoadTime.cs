/*
 * Logs the seconds since startup in Awake and in Start, so the two log lines show the gap between
 * them.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class TestLoadTime : MonoBehaviour {
	
	void Awake()
	{
		Debug.Log(Time.realtimeSinceStartup + " -- STARTED AWAKE ----");
	}

	// Use this for initialization
	void Start () {
		Debug.Log(Time.realtimeSinceStartup + " -- STARTED START ----");
	}

}
