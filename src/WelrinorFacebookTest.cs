using UnityEngine;

public class WelrinorFacebookTest : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	    WelrinorLog.SetLoggingLevel(WelrinorLog.LoggingLevel.Warning);
        Welrinor.WelrinorSingleton<FacebookManager>.Instance.Initialize();

    }
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
