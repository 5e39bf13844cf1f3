/*
 * At start, this object stays active only if the user setting has animals on.
 */
using UnityEngine;

public class AnimalSettingVisibility : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	    this.gameObject.SetActive( Welrinor.WelrinorSingleton<Welrinor.WelrinorSetting>.Instance.userSetting.animalOn );
	}
}
