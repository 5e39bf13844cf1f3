/*
 * Builds and shows a scrolling help list of boosters, powerups and special bubbles. Show fills
 * bubbleItems on first use through Initialize and hands the list to the ScrollableItemsManager for
 * the BALLS tab. It then tweens the panel in and turns scrolling back on only once the tween
 * finishes. The list is rebuilt from scratch whenever TextStrings raises LanguageChanged, so its
 * text follows the current language. Close tweens the panel out and destroys the whole object.
 */
using System.Collections.Generic;
using UnityEngine;
using Welrinor;
using rowIds = Google2u.Localization.rowIds;
using CandyFrenzy;
using UnityEngine.UI;


public class HelpScreenUIContent : MonoBehaviour {
	public PlaneTweener myTweener;
	public ScrollableItemsManager manager;

	[SerializeField]
	private ScrollRect scrollRect;

	/// <summary>
	/// Cached rows for the help list; an empty list is the signal Initialize uses to decide that
	/// the rows still need to be built.
	/// </summary>
	List<ScrollableItem> bubbleItems = new List<ScrollableItem>();

	/// <summary>
	/// The order of these three arrays sets the row order inside each section of the list.
	/// </summary>
	static readonly BoostType[] validPreLevelBoostTypes = new BoostType[] {
		BoostType.Arrow, BoostType.Splash, BoostType.ThunderBubble
	};

	static readonly BoostType[] validPowerupBoostTypes = new BoostType[] {
		BoostType.Bomb, BoostType.Magic, BoostType.Fireball, BoostType.Snake
	};

	static readonly BubbleType[] validBubbleTypes = new BubbleType[] {
		BubbleType.BLACK_STONE,
		BubbleType.THUNDERBALL,
		BubbleType.STAR_BUBBLE,
		BubbleType.FROST_BUBBLE,
		BubbleType.STONE_BUBBLE,
		BubbleType.SKELETON_BUBBLE,
		BubbleType.MUSHROOM,
		BubbleType.SMILEY_BUBBLE,
	};

	/// <summary>
	/// Awake falls back to a child PlaneTweener when none is assigned, then hides it so the panel
	/// stays invisible until Show is called.
	/// </summary>
	public void Awake() {
		if (myTweener == null) {
			myTweener = GetComponentInChildren<PlaneTweener>();
		}
		myTweener.gameObject.SetActive(false);

        // Removing the handler before adding it keeps this instance subscribed once to the static
        // event; OnDestroy removes it again, so a destroyed panel is not called.
        TextStrings.LanguageChanged -= InitializeNow;
        TextStrings.LanguageChanged += InitializeNow;
	}

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= InitializeNow;
    }

    /// <summary>
    /// Builds the list only once, and later calls reuse the cached rows; a language change goes
    /// straight to InitializeNow instead.
    /// </summary>
    void Initialize() {
		if (bubbleItems.Count == 0) {
			InitializeNow();
		}
	}

	/// <summary>
	/// Clears the list and rebuilds it in full: header, 3 pre-level boosts, header, level-up row, 4
	/// powerups, header and 8 bubbles, which makes 19 rows in all.
	/// </summary>
	void InitializeNow() {
		bubbleItems.Clear();

		// Header
		bubbleItems.Add(new ScrollableItem() {
			sprite = null,
			text = TextStrings.Get(rowIds.ID_BOOSTER_TITLE),
			isHeader = true,
		});

		foreach (BoostType type in validPreLevelBoostTypes) {
			// Unlocked boosts show their icon with "name: description"; locked ones show the
			// shared locked icon with the unlock text and their boostUnlockMap value, so every
			// locked type needs an entry in that map.
			bubbleItems.Add(new ScrollableItem() {
				sprite = WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(type)? WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(type) : WelrinorSingletonSafe<SpriteLoader>.Instance.questBoostIcon.locked,
				text = WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(type)? type.GetName() + ": " + type.GetDescription() : TextStrings.Get(rowIds.ID_UNLOCK_TEXT) + ": " + WelrinorSingleton<UnlockManager>.Instance.boostUnlockMap[type]
			});
		}

		// Header
		bubbleItems.Add(new ScrollableItem() {
			sprite = null,
			text = TextStrings.Get(rowIds.ID_POWERUPS),
			isHeader = true,
		});

		bubbleItems.Add(new ScrollableItem() {
			sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevelUpIcon(),
			text = TextStrings.Get(rowIds.ID_LEVEL_UP_DESCRIPTION),
		});

		foreach (BoostType type in validPowerupBoostTypes) {
			bubbleItems.Add(new ScrollableItem() {
				sprite = WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(type)? WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(type) : WelrinorSingletonSafe<SpriteLoader>.Instance.questBoostIcon.locked,
				text = WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(type)? type.GetName() + ": " + type.GetDescription() : TextStrings.Get(rowIds.ID_UNLOCK_TEXT) + ": " + WelrinorSingleton<UnlockManager>.Instance.boostUnlockMap[type]
            });
		}

		// Header
		bubbleItems.Add(new ScrollableItem() {
			sprite = null,
			text = TextStrings.Get(rowIds.ID_BUBBLES),
			isHeader = true,
		});

		// Help for each valid bubble type
		foreach (BubbleType bubbleType in validBubbleTypes) {
			bubbleItems.Add(new ScrollableItem() {
				sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBubbleSprite(bubbleType),
				text = NewBallHelper.GetBubbleName(bubbleType) + ": " + NewBallHelper.GetBubbleHelp(bubbleType),
			});
		}
	}

	public void Show(HelpScreenUI.TabType tab) {
		// Scroll input stays off while the panel animates in; the tween callback turns it back on
		// and calls StopMovement to clear any leftover velocity.
		scrollRect.enabled = false;

		Initialize();

		switch (tab) {
			case HelpScreenUI.TabType.BALLS: {
				manager._Show(bubbleItems);
				break;
			}

			// Any tab other than BALLS logs an error, and the panel still tweens in with whatever
			// items the manager already holds.
			default: WelrinorLog.Error(gameObject.name + " Unknown tab type: " + tab); break;
		}

		myTweener.gameObject.SetActive(true);
		myTweener.Show(() => {
			scrollRect.enabled = true;
			scrollRect.StopMovement();
		});
	}

	public void Close() {
		// Uses Unity's overloaded equality, which is true once the object has been destroyed, so a
		// late call does nothing; Close also does nothing when myTweener is null.
		if (this == null) return;
		if (myTweener != null) {
			myTweener.Close(() => { 
				DestroyImmediate(gameObject);
			});
		}
	}
}
