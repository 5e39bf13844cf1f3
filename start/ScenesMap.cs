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

	// The tourney's buttons: the map's button opens the window, its notices close. In the window's content: the tabs
	// (TourneyUITransitions' tab images), the name edit, the info (its close inside it), the avatar edit and the close.
	// The welcome's enter; the name pop-up holds its field, the suggestion and the confirm; the avatar list holds the
	// avatars (each one's click hands its own view) and its close. The pop-ups start hidden.
	static void TourneyButtons(TourneyPopup tourney, TourneyButton tourneyButton, TourneyWelcomPopupView welcome)
	{
		Wire(tourneyButton, tourneyButton.Open);
		foreach (var notice in new[] { tourneyButton.NoNetworkPopup, tourneyButton.NoParticipationPopup })
			Wire(Child<Button>(notice, "Close" + notice.name), () => notice.SetActive(false));
		var content = tourney.TourneyPopupContent;
		var tabs = tourney.TourneyUITransitions;
		foreach (var (tab, click) in new (Image, UnityEngine.Events.UnityAction)[] { (tabs.LeagueButton, tourney.OnLeagueButtonClick),
			(tabs.GlobalButton, tourney.OnGlobalButtonClick), (tabs.CountryButton, tourney.OnCountryButtonClick), (tabs.PremiumButton, tourney.OnPremiumButtonClick),
			(tabs.ProfileButton, tourney.OnPlayerProfileClick), (tabs.LastSeasonButton, tourney.OnLastSeasonClick) })
		{
			tab.transform.SetParent(content.transform, false);
			Wire(tab, click);
		}
		Wire(Child<Button>(content, "OnPlayerNameEditClick"), tourney.OnPlayerNameEditClick);
		Wire(Child<Button>(content, "OnInfoClick"), tourney.OnInfoClick);
		Wire(Child<Button>(tourney.TourneyInfoUI, "OnInfoClose"), tourney.OnInfoClose);
		Wire(Child<Button>(content, "CloseTourney"), tourney.Hide);
		Wire(Child<Button>(welcome.PopupContent, "OnEnterClick"), welcome.OnEnterClick);
		var name = tourney.PlayerNameChangePopup;
		name.InputField.transform.SetParent(name.PopupContent.transform, false);
		Wire(Child<Button>(name.PopupContent, "OnRefreshNameClick"), name.OnRefreshNameClick);
		Wire(Child<Button>(name.PopupContent, "OnConfirmClick"), name.OnConfirmClick);
		var avatars = tourney.PlayerAvtaarPopup;
		Wire(Child<Button>(content, "OnPlayerAvtarEditClick"), avatars.OnPlayerAvtarEditClick);
		avatars.Holder.SetParent(avatars.AvtaarSelectionPopup.transform, false);
		Wire(Child<Button>(avatars.AvtaarSelectionPopup, "OnAvtarSelectionClose"), avatars.OnAvtarSelectionClose);
		Persist(avatars.AvtaarViewReference.gameObject.AddComponent<Button>(), avatars, nameof(ProfileChangeView.OnAvtaarClick), avatars.AvtaarViewReference);
		foreach (var hidden in new[] { tourney.TourneyInfoUI, name.PopupContent, avatars.AvtaarSelectionPopup }) hidden.SetActive(false);
	}
}
