/*
 * On each enable, this icon hides itself if its animal is locked (with unlockedOnly set, outside
 * test builds) or if animals are off, then takes its sprite from SpriteLoader.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class AnimalItem : MonoBehaviour
{
    public Animals me;
    public bool unlockedOnly = false;
	public bool respectAnimalSetting = true;

	private Image img;

    void Awake()
    {
		img = GetComponent<Image>();

        // A None value gives no animal to check or show, so it is logged as an error.
        if (me == Animals.None)
        {
            WelrinorLog.Error(gameObject.name + " is wrong. ");
        }
    }

    void OnEnable()
    {
        if (
            !AppConfig.TEST &&
			unlockedOnly &&
			Welrinor.WelrinorSingleton<UnlockManager>.HasInstance &&
			!Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(me))
        {
			gameObject.SetActive(false);
        }

		if(respectAnimalSetting && 
			Welrinor.WelrinorSetting.HasUserSetting && 
			!Welrinor.WelrinorSetting.Instance.userSetting.animalOn){
			gameObject.SetActive( false );
		}

		if(img != null && Welrinor.WelrinorSingletonSafe<SpriteLoader>.HasInstance)
		{
			img.sprite = Welrinor.WelrinorSingletonSafe<SpriteLoader>.Instance.GetAnimalIcon( me );
		}
    }

    public string GetName()
    {
        return me.GetName();
    }
}
