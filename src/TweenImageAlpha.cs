/*
 * Each time the object is enabled, sets the image colour to black and fades its alpha to zero over
 * three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TweenImageAlpha : MonoBehaviour {

    Image img;
    private void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable () {
        img.color = new Color(0, 0, 0, 255);
        img.CrossFadeAlpha(0, 3f, false);
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
