/*
 * Shows the life count in a text label and refreshes it when ItemManager raises LifeChanged. When
 * lives go up it plays a spawner effect scaled by the gain.
 */
using Welrinor;
using UnityEngine;

[RequireComponent(typeof(WelrinorText))]
public class LifeCounter : MonoBehaviour
{
	private WelrinorText label;
	private int currentLife;
	
	public PrefabSpawner spawner;
	public bool showTotal = false;
	
	void Awake() {
		label = GetComponent<WelrinorText>();
		// Removing before adding ensures the handler is registered only once.
		ItemManager.LifeChanged -= LifeChanged;
		ItemManager.LifeChanged += LifeChanged;
	}
	
	void OnEnable() {
		Set();
	}
	
	void OnDestroy() {
		ItemManager.LifeChanged -= LifeChanged;
	}
	
	void LifeChanged() {
		if(currentLife != ItemManager.Lifes) {
			if(spawner != null && ItemManager.Lifes > currentLife) {
				// Two particles per life gained, kept between 3 and 10. A gain of 1 gives 3, a
				// gain of 4 gives 8, and a gain of 7 gives 10.
				spawner.maxLife = Mathf.Clamp(2 * (ItemManager.Lifes - currentLife), 3, 10);
				spawner.Spawn();
			}
			
			Set();
		}
	}
	
	void Set() {
		//If label == null then it might assume that it was destroyed which is wrong.
		if(label != null) {
			if(WelrinorSingleton<ItemManager>.HasInstance) {
				// currentLife is updated only while an ItemManager exists; otherwise it and the
				// label keep their old values.
				currentLife = WelrinorSingleton<ItemManager>.Instance.GetLife();
				
				if(showTotal) {
					label.Set(currentLife + "/" + ItemManager.CapOfLife);
				}
				else {
					label.Set(currentLife.ToString());
				}
				
				// Infinite life overrides the count text with an empty label.
				if(WelrinorSingleton<ItemManager>.Instance.HasInfiniteLife) {
					label.Set(string.Empty);
				}
			}
		}
	}
}
