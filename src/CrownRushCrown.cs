/*
 * Shows a crown badge for the current crown rush streak whenever this object is enabled. The badge
 * appears only while the event is live and the level is above 0. For example, level 3 writes "3"
 * and uses CrownSprites[2]. In every other case the badge is hidden.
 */
using Welrinor;
using Welrinor.CrownRush;
using UnityEngine;
using UnityEngine.UI;

public class CrownRushCrown : MonoBehaviour
{
	public Image Crown;
	public WelrinorText CrownLevel;
	public Sprite[] CrownSprites;
	int level;
    void OnEnable()
    {
		Debug.LogError(gameObject.name);
		if (WelrinorSingleton<CrownRushManager>.HasInstance && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
        {
			level = WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel();
			if (level > 0)
            {
				Crown.gameObject.SetActive(true);
				CrownLevel.Set(level.ToString());
				Crown.sprite=CrownSprites[level-1];
				return;
            }
			Crown.gameObject.SetActive(false);
		}
		else
        {
			Crown.gameObject.SetActive(false);
        }
    }
}
