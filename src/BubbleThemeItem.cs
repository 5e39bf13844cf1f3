/*
 * Each LateUpdate tries to swap the sprite on its Image and SpriteRenderer for a themed one.
 * GetBabyBirdThemeSprite always returns null, so no swap ever happens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Obsolete("Not using BubbleThemeItem.GetBabyBirdThemeSprite returns null")]
public class BubbleThemeItem : MonoBehaviour {

	Image img;
	SpriteRenderer sr;
	void Awake(){
		img = GetComponent<Image>();
		sr = GetComponent<SpriteRenderer>();
	}
	void LateUpdate(){
		
		if (img != null && img.sprite !=null)
		{
			Sprite foundSprite = GetSprite(img.sprite);
			if (foundSprite != null)
			{	
				img.sprite = foundSprite;
			}
		}

		if (sr != null && sr.sprite!=null)
		{
			Sprite foundSprite = GetSprite(sr.sprite);
			if (foundSprite != null)
			{
				sr.sprite = foundSprite;
			}

		}
	}

	Sprite GetSprite(Sprite currentSprite)
	{	
		return GetBabyBirdThemeSprite(currentSprite);
						
	}

	public Sprite GetBabyBirdThemeSprite(Sprite currentSprite)
	{
		return null;
	}
	
}
