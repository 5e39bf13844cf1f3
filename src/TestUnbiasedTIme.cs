/*
 * While isEnabled is set, draws two inert buttons showing UnbiasedTime's current time, once as
 * returned and once converted to UTC.
 */
using UnityEngine;

public class TestUnbiasedTIme : MonoBehaviour {
    public bool isEnabled = true;

	void Start () 
    {

    }

    void OnGUI()
    {
        if (isEnabled)
        {
            GUI.Button(new Rect(20, 20, 200, 100), UnbiasedTime.Instance.Now().ToString());
            GUI.Button(new Rect(20, 200, 200, 100), UnbiasedTime.Instance.Now().ToUniversalTime().ToString());
        }
    }
}
