// The map's buttons, offers and tourney parts, and the shared windows' parts the map's jobs use (see Scenes.cs).
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Welrinor.Dalmelix.API;

public static partial class Scenes
{
	// Start-up scene: the life shop's notification toggle; the banner that the screenshot items show while the screen is captured.
	static void MapWindows(PopupCanvas popups)
	{
		Child<LifeNotificationToggleButton>(Get<BuyLifeUI>(popups, "buyLifeUI").heartNotification);
		var shot = GameObject.Find("PhotoUI").GetComponent<PhotoUI>().screenshotItems;
		Child<ScreenshotBanner>(shot).badges = new[] { Resources.Load<Sprite>("ScreenshotBadge") };
		shot.SetActive(false);
	}

	// A treasure box is its button; its animator's "reveal" plays the opening clip, which ends by paying the pick,
	// "reveal_without_flash" the one that shows an unpicked box's reward.
	static void Box(GiftBox box)
	{
		Wire(box, box.OnCollectReward);
		Link(box, "button", box.GetComponent<Button>());
		var clips = box.gameObject.AddComponent<ClipEvents>();
		Link(box, "animController", box.gameObject.AddComponent<Animator>());
		clips.bools["reveal"] = (1f, "AnimEvent_GiveSelectedReward", 0);
		clips.bools["reveal_without_flash"] = (0.5f, "AnimEvent_ShowUncollectedReward", 0);
	}

	// Map: the theme and star buttons, the offers (a product stands in the sale's place while there is none), the friend and
	// photo buttons, the tracker, the friends' board, the gift-sharing icon and the tourney's parts.
	static void MapButtons(LevelSelectController map, TourneyPopup tourney, TourneyRewardPopupView reward, TourneyButton tourneyButton)
	{
		Roots(typeof(ThemeButton), typeof(StarThemeButton), typeof(AddFbFriendButton), typeof(MyPhotoButton), typeof(TrackAchievements), typeof(GiftSharingIcon));
		var sale = Place<SaleAdButton>(typeof(Image), typeof(LayoutElement));
		Link(sale, "backupButton", Place<IAPProductAdButton>().gameObject);
		Child<MyPhotoImage>(map.squirrelIcon, typeof(Image));
		// The friends' board opens a second after the map (the pop-ups are shut as a scene finishes loading).
		var board = Place<ShowMogasLeaderboard>();
		board.showOnlyIfFBConnected = true;
		board.addDelay = 1f;
		// The stars of a won level fly to the tourney button.
		var stars = Place<MoveMeToTourney>();
		Link(stars, "Destination", tourneyButton.transform);
		Link(stars, "ToSpawn", Engine.CreatePrefab("Star"));
		Link(stars, "Vfx", Engine.CreatePrefab("StarVfx"));
		var timer = Child<TourneyTimer>(tourney);
		Link(timer, "TourneyPopup", tourney);
		Link(timer, "TourneyRewardPopupView", reward);
		Link(timer, "LoadingPanel", tourney.LoadingPopup);
		Link(Place<TourneyToggle>(), "PanelWithTourney", tourneyButton.gameObject);
		// The profile's twelve avatars, their pictures the sprite loader's; an avatar view is an image, its template hidden.
		var avatars = tourney.PlayerAvtaarPopup;
		avatars.PlayerProfileAvtaars.AddRange(Enumerable.Range(0, 12).Select(i =>
			new ProfileChangeView.Avtaar { Id = i, Sprite = SpriteLoader.Instance.GetAvtaar(i.ToString()), Color = Color.white }));
		avatars.AvtaarViewReference.gameObject.AddComponent<Image>();
		avatars.AvtaarViewReference.gameObject.SetActive(false);
	}
}
