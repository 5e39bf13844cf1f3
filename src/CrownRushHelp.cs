/*
 * Highlights the help-screen tier that matches the crown rush level. On enable it reads
 * Reference's size as the base tier size, then calls SetTier with streak minus one, so level 0
 * passes -1 and nothing is highlighted.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrownRushHelp : MonoBehaviour
{
    public List<HelpTier> LevelTiers;
	public GameObject Reference;
	float TierWidth;
	float TierHight;
    void OnEnable()
    {
		TierWidth = Reference.GetComponent<RectTransform>().sizeDelta.x;
		TierHight = Reference.GetComponent<RectTransform>().sizeDelta.y;
		SetTier(Welrinor.WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel()-1);
	}

    public void SetTier(int level)
    {
		// Every tier goes back to the base size with its frame and check hidden before one tier is
		// widened by 100, so at most one tier is highlighted at a time.
		Reset();
		// A negative level highlights nothing. A level at or above LevelTiers.Count is out of
		// range for the list.
		if(level>=0)
        {
			LevelTiers[level].GetComponent<RectTransform>().sizeDelta = new Vector2(TierWidth + 100, TierHight);
			LevelTiers[level].Frame.SetActive(true);
			LevelTiers[level].Check.SetActive(true);
		}
    }
    private void Reset()
    {
        foreach(HelpTier item in LevelTiers)
        {
			item.Frame.SetActive(false);
			item.Tier.GetComponent<RectTransform>().sizeDelta = new Vector2(TierWidth, TierHight);
			item.Check.SetActive(false);
        }
    }
}
