/*
 * Logs three application paths, then prompts the rate dialog after one second and every five
 * seconds after that, since ShowRate reschedules itself.
 */
using Welrinor;
using UnityEngine;

public class TestDummy : MonoBehaviour
{
	private void Start()
	{
		Debug.Log("persistentDataPath= " + Application.persistentDataPath);
		Debug.Log("temporaryCachePath= " + Application.temporaryCachePath);
		Debug.Log("temporaryCachePath= " + Application.dataPath);
		Invoke("ShowRate", 1f);
	}

	private void ShowRate()
	{
		WelrinorSingletonSafe<RateDialog>.Instance.Prompt();
		Invoke("ShowRate", 5f);
	}
}
