/*
 * Drives the tournament popup: it shows the player's profile and fills the league, global,
 * country, premium and last-season leaderboards from the tourney manager. Show opens the popup,
 * turns on the loading overlay and requests all leaderboards. The manager's refresh events,
 * subscribed in OnEnable, deliver each list. Each list passes through SyncLocalData, which puts
 * the locally tracked star total into the player's row, re-sorts the list and stores ranks in the
 * manager's LocalTourneyData. UpdateLeaderboard then writes at most 50 rows into reused or cloned
 * item views, refreshes the pinned league row and re-runs SetProfile so the profile panel shows
 * the ranks just stored.
 */
using Google2u;
using ValbeNex;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Welrinor;
using Welrinor.Dalmelix.API;

public class TourneyPopup : MonoBehaviour {
	public ScrollRectClamp LeagueLBClampRect;
	public GameObject TourneyPopupContent;
	public WelrinorText TourneyHeader;

	public WelrinorText CurrentRank;
	public WelrinorText TotalStars;
	public WelrinorText BestRank;

	public TourneyItemView ClampedItem;

	public GameObject ResponseErrorInfoPopup;
	public WelrinorText ResponseInfoText;


	public G2UText NormalTourneyName;
	public G2UText PremiumTourneyName;

	public GameObject LoadingPopup;

	public GameObject TourneyNotification;

	enum CurrentPanel { Profile = 0, League, Global, Country, Premium, LastSeason };
	/// <summary>
	/// Makes Show open the league tab only on the first Show of this component instance; later
	/// calls keep whichever tab was last chosen.
	/// </summary>
	private bool FirstTime = true;
	private bool ToggleTest = false;


	public TourneyItemView LeagueItemReference;
	public TourneyItemView GlobalItemReference;
	public TourneyItemView CountryItemReference;
	public TourneyItemView PremiumItemReference;
	public TourneyItemView LastSeasonItemReference;

	public GameObject RegisterForTourneyPopup;

	public GameObject NoLastSeasonDataPopup;

	public WelrinorText RegistrationPopupText;

	public GameObject TourneyInfoUI;

	public ProfileChangeView PlayerAvtaarPopup;
	public NameChangeView PlayerNameChangePopup;
  
	public Sprite GoldMedal;
	public Sprite SilverMedal;
	public Sprite BronzeMedal;
	public Sprite RankUp;
	public Sprite RankDown;
	public Sprite RankSame;

	public Sprite GoldChestBase;
	public Sprite SilverChestBase;
	public Sprite BronzeChestBase;
	public Sprite NormalChestBase;

	public WelrinorText PlayerName;

	public Image PlayerAvtaarImage;
	public Image PlayerProfileAvtaarImage;
	public Image PlayerProfileBGImage;
	public Image HueBG;

	public GameObject OfflinePopup;

	/// <summary>
	/// Row i of each list displays leaderboard entry i. UpdateLeaderboard grows a list by cloning
	/// and deactivates surplus views instead of destroying them, so the lists never shrink.
	/// </summary>
	List<TourneyItemView> LeagueLeaderboardView; //syncing local data in these
	List<TourneyItemView> GlobalLeaderboardView; //syncing local data in these
	List<TourneyItemView> CountryLeaderboardView; //syncing local data in these
	List<TourneyItemView> PremiumLeaderboardView; //syncing local data in these
	List<TourneyItemView> LastSeasonLeaderboardView;

	public GameObject LeagueParent;
	public GameObject GlobalParent;
	public GameObject CountryParent;
	public GameObject PremiumParent;
	public GameObject LastSeasonParent;

	public TourneyUITransitions TourneyUITransitions;
	public TweenMe BottomBarTween;

	public static event Action<bool> RankStatusChanged = delegate { };

	/// <summary>
	/// The view lists are created only when the tourney feature is enabled, and before the first
	/// SetProfile call.
	/// </summary>
	void Start() {
		if(DalmelixTourneyManager.Instance.IsTourneyEnable) {
			LeagueLeaderboardView = new List<TourneyItemView>();
		GlobalLeaderboardView = new List<TourneyItemView>();
		CountryLeaderboardView = new List<TourneyItemView>();
		PremiumLeaderboardView = new List<TourneyItemView>();
		LastSeasonLeaderboardView = new List<TourneyItemView>();
		SetProfile();
		}
    }

    /// <summary>
    /// Fills the profile panel from LocalTourneyData. The first time, it picks a random avatar and
    /// a random name and writes them back, so later calls show the same ones. Start, Show and every
    /// UpdateLeaderboard call this method. The body is inside a catch-all, so any exception only
    /// logs a message and leaves the rest of the panel unchanged.
    /// </summary>
    public void SetProfile() {
		try {
			if(DalmelixTourneyManager.HasInstance) {
			// Both tournament name labels get the ongoing tourney id plus a space in front of
			// their localized text.
			NormalTourneyName.prepend = DalmelixTourneyManager.Instance.GetOngoingTourneyId() + " ";
			PremiumTourneyName.prepend = DalmelixTourneyManager.Instance.GetOngoingTourneyId() + " ";
			// When an avatar has already been chosen, its sprite goes to both avatar images and
			// its colour goes to both backgrounds, with alpha forced to 1 so the stored colour's
			// alpha never fades them.
			if(DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated) {

				ProfileChangeView.Avtaar avtaar = PlayerAvtaarPopup.GetAvtarFromId(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId);
				PlayerAvtaarImage.sprite = avtaar.Sprite;
				PlayerProfileAvtaarImage.sprite = avtaar.Sprite;
				HueBG.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1);
				PlayerProfileBGImage.color = new Color(avtaar.Color.r, avtaar.Color.g, avtaar.Color.b, 1);
			}
			else {

				// Picks one of the first five avatar entries at random. Setting IsProfileIdUpdated
				// sends every later call down the branch above.
				DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId = PlayerAvtaarPopup.PlayerProfileAvtaars[WelrinorRandom.pickRandom(0, 1, 2, 3, 4)].Id;
				DalmelixTourneyManager.Instance.LocalTourneyData.IsProfileIdUpdated = true;
				PlayerAvtaarImage.sprite = PlayerAvtaarPopup.PlayerProfileAvtaars[DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId].Sprite;
				PlayerProfileAvtaarImage.sprite = PlayerAvtaarImage.sprite;
			}

			// A missing name falls back to a random one. The write-back on the next statement
			// stores that name, so the same random name is shown on later calls.
			if(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName != null) {
				PlayerName.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
			}
			else
				PlayerName.Set(RandomNameUtil.GetRandomName());


			DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = PlayerName.Get();
			if(DalmelixTourneyManager.Instance.LocalTourneyData != null) {
				// Current league rank, best league rank and star total are shown as plain numbers.
				CurrentRank.Set(DalmelixTourneyManager.Instance.GetOngoingTourneyLeagueRank().ToString());
				BestRank.Set(DalmelixTourneyManager.Instance.GetBestLeagueRank().ToString());


				TotalStars.Set(DalmelixTourneyManager.Instance.GetOngoingTouneyTotalStar().ToString());
			}
			PlayerAvtaarPopup.Initialize();
			}
		} catch { Debug.Log("catched error in set profile"); }
    }
	/// <summary>
	/// Each handler is removed before it is added, so repeated enable cycles leave exactly one
	/// subscription per event. Removing a handler that is not subscribed does nothing.
	/// </summary>
	void OnEnable() {
		DalmelixTourneyManager.CountryLeaderboardRefresh -= OnCountryLeaderboardRefresh;
		DalmelixTourneyManager.CountryLeaderboardRefresh += OnCountryLeaderboardRefresh;
		DalmelixTourneyManager.GlobalLeaderboardRefresh -= OnGlobalLeaderboardRefresh;
		DalmelixTourneyManager.GlobalLeaderboardRefresh += OnGlobalLeaderboardRefresh;

		DalmelixTourneyManager.LeagueLeaderboardRefresh -= OnLeagueLeaderboardRefresh;
		DalmelixTourneyManager.LeagueLeaderboardRefresh += OnLeagueLeaderboardRefresh;

		DalmelixTourneyManager.PremiumLeaderboardRefresh -= OnPremiumLeaderboardRefresh;
		DalmelixTourneyManager.PremiumLeaderboardRefresh += OnPremiumLeaderboardRefresh;

		DalmelixTourneyManager.OnTourneyResponse -= OnTourneyResponse;
		DalmelixTourneyManager.OnTourneyResponse += OnTourneyResponse;

		MoveMeToTourney.AnimationFinish -= SetTourneyNotification;
		MoveMeToTourney.AnimationFinish += SetTourneyNotification;
	}
	/// <summary>
	/// The refresh and response handlers are removed here, so a disabled popup receives no
	/// leaderboard updates.
	/// </summary>
	void OnDisable() {
		DalmelixTourneyManager.CountryLeaderboardRefresh -= OnCountryLeaderboardRefresh;

		DalmelixTourneyManager.GlobalLeaderboardRefresh -= OnGlobalLeaderboardRefresh;

		DalmelixTourneyManager.LeagueLeaderboardRefresh -= OnLeagueLeaderboardRefresh;

		DalmelixTourneyManager.PremiumLeaderboardRefresh -= OnPremiumLeaderboardRefresh;

		DalmelixTourneyManager.OnTourneyResponse -= OnTourneyResponse;
	}

	/// <summary>
	/// Any response closes the loading overlay that Show opened. A failed response also shows the
	/// error popup and logs the message.
	/// </summary>
	void OnTourneyResponse(bool success, string message) {
		LoadingPopup.SetActive(false);
		if(success == false) {
			ResponseErrorInfoPopup.SetActive(true);
			Debug.LogError("Logged error : " + message);
		}
		else {
			ResponseErrorInfoPopup.SetActive(false);
		}
	}
	/// <summary>
	/// League rows are drawn only when the manager reports the player in a league; otherwise the
	/// register popup is shown. The warning is logged on every call, whichever branch runs.
	/// </summary>
	void OnLeagueLeaderboardRefresh(bool available, List<LeaderboardTuple> lt) {
		if (DalmelixTourneyManager.HasInstance) {
			lt = SyncLocalData(lt, TourneyType.LEAGUE);

			if(DalmelixTourneyManager.Instance.IsPlayerInLeague()) {
				UpdateLeaderboard(lt, LeagueLeaderboardView, LeagueItemReference, TourneyType.LEAGUE);
				HideRegisterForTourneyPopup();
			}
			else {
				if(DalmelixTourneyManager.Instance.LocalTourneyData.SavedSignUp != null) {
					ShowRegisterForTourneyPopup(string.Empty);
				}
				else {
				    ShowRegisterForTourneyPopup(string.Empty);
				}
			}
		}
		Debug.LogWarning("League leaderboard empty: " + available);
	}

	/// <summary>
	/// Last-season data is read from the manager on demand when its tab opens, not pushed by an
	/// event. A null list shows the "no data" popup and leaves the previous rows in place.
	/// </summary>
	void OnLastSeasonLeaderboardRefresh() {
		if(DalmelixTourneyManager.HasInstance) {
			List<LeaderboardTuple> lastSeasonLeaderboard = DalmelixTourneyManager.Instance.GetLastSeasonLeaderboard();
			if(lastSeasonLeaderboard != null) {
				NoLastSeasonDataPopup.SetActive(false);
				UpdateLeaderboard(lastSeasonLeaderboard, LastSeasonLeaderboardView, LastSeasonItemReference, TourneyType.LAST_SEASON);
			}
			else {
				NoLastSeasonDataPopup.SetActive(true);
			}
		}
	}
	/// <summary>
	/// There is no instance check here; SyncLocalData returns the list unchanged when no manager
	/// instance exists.
	/// </summary>
	void OnGlobalLeaderboardRefresh(bool available, List<LeaderboardTuple> lt) {
		lt = SyncLocalData(lt, TourneyType.GLOBAL);
		UpdateLeaderboard(lt, GlobalLeaderboardView, GlobalItemReference, TourneyType.GLOBAL); 
    }

	void OnCountryLeaderboardRefresh(bool available, List<LeaderboardTuple> lt) {

		lt = SyncLocalData(lt, TourneyType.COUNTRY);
		UpdateLeaderboard(lt, CountryLeaderboardView, CountryItemReference, TourneyType.COUNTRY); 
    }

	void OnPremiumLeaderboardRefresh(bool available, List<LeaderboardTuple> lt) {
		lt = SyncLocalData(lt, TourneyType.PREMIUM);
		UpdateLeaderboard(lt, PremiumLeaderboardView, PremiumItemReference, TourneyType.PREMIUM);
    }
	
	
	/// <summary>
	/// Puts the local star total into the player's row and re-sorts by score, highest first. On a
	/// tie the player sorts after the other players, because the comparer returns 1 when x is the
	/// player. Example: A 10, player 10, B 8 gives A, player, B, so the player ranks 2nd. List.Sort
	/// is not stable, so the order among tied other players is not guaranteed. If the player is
	/// absent, the list comes back unchanged and no rank is stored.
	/// </summary>
	List<LeaderboardTuple> SyncLocalData(List<LeaderboardTuple> leaderboard, TourneyType tourneyType) {
		if(DalmelixTourneyManager.HasInstance) {
			string playerID = DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId;
			

			var temp = leaderboard.Find(x => x.PlayerId == playerID);
			if(temp != null) {
				temp.Score = DalmelixTourneyManager.Instance.GetOngoingTouneyTotalStar();
				leaderboard.Sort((x, y) => {
					if(x.Score == y.Score) {
						if(x.PlayerId == playerID && y.PlayerId == playerID) {
							return 0;
						}
						else if(x.PlayerId == playerID) {
							return 1;
						}
						else if(y.PlayerId == playerID) {
							return -1;
						}
					}
					return y.Score.CompareTo(x.Score);
				});
				// The index is 0-based after the sort, so index + 1 is the displayed rank.
				int index = leaderboard.IndexOf(temp);
				if(tourneyType == TourneyType.LEAGUE) {
					// The league rank is stored as a 1-based position. The player is found again
					// through GetPlayerId, not through the LocalTourneyData id used above.
					DalmelixTourneyManager.Instance.SetOngoingTourneyLegueRank((1 + leaderboard.IndexOf(leaderboard.Find(row => row.PlayerId == DalmelixTourneyManager.Instance.GetPlayerId()))));
				}
				LocalTourneyData local = DalmelixTourneyManager.Instance.LocalTourneyData;
				// A best rank of 0 means none is recorded yet; otherwise a lower rank is better.
				// Example: stored best 5, new index 2, so rank 3 < 5 and the best becomes 3.
				// Country ranks are not tracked here.
				if(tourneyType == TourneyType.GLOBAL && (local.BestGlobalRank == 0 || index + 1 < local.BestGlobalRank)) {
					local.BestGlobalRank = index + 1;
				}
				else if(tourneyType == TourneyType.PREMIUM && (local.BestPremiumRank == 0 || index + 1 < local.BestPremiumRank)) {
					local.BestPremiumRank = index + 1;
				}
			}
        }
		return leaderboard;
	}
	/// <summary>
	/// Shows at most 50 entries. Existing views are reused by position; new clones go under the
	/// template's parent with worldPositionStays false, so they take the layout's local transform.
	/// Example: 60 entries and 30 views gives 20 clones and 50 visible rows. Example: 12 entries
	/// and 30 views hides 18 rows. A null list skips the loop and hides every view.
	/// </summary>
	public void UpdateLeaderboard(List<LeaderboardTuple> leaderboardTuples, List<TourneyItemView> leaderboardView, TourneyItemView cloneReferene, TourneyType tourneyType) {
		int MAX_TIER_COUNT = 50;
		int i= 0;
		for(; leaderboardTuples != null && i < leaderboardTuples.Count && i< MAX_TIER_COUNT; i++) {
			if(i < leaderboardView.Count) {
				SetLeaderboardItem(leaderboardTuples[i], leaderboardView[i], i, tourneyType);
			}
			else {
				TourneyItemView itemView = Instantiate<TourneyItemView>(cloneReferene);
				itemView.transform.SetParent(cloneReferene.transform.parent, false);
				
				leaderboardView.Add(itemView);
				SetLeaderboardItem(leaderboardTuples[i], itemView, i, tourneyType);
			}
		}
		for(int j =i; j < leaderboardView.Count; j++) {
			leaderboardView[j].gameObject.SetActive(false);
		}
		// The pinned row copies data from views that have already been filled, so it must be set
		// after the loop.
		if(tourneyType == TourneyType.LEAGUE) {
			SetClampedItem();
		}
		// Re-running SetProfile makes the profile panel show the ranks that SyncLocalData just
		// stored.
		SetProfile();
	}

	/// <summary>
	/// Finds the league view whose PlayerID matches the local player and copies its text, sprites,
	/// colours and visibility into the pinned ClampedItem. It also gives that row's rank to the
	/// clamping scroll rect. If the player is not among the drawn rows, nothing changes.
	/// </summary>
	void SetClampedItem() {
		var item = LeagueLeaderboardView.Find(x => x.PlayerID == DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId);
		if(item != null) {
			LeagueLBClampRect.Rank = item.RankVal;
			ClampedItem.Name.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
			ClampedItem.Rank.Set(item.RankVal.ToString());
			ClampedItem.Rank.gameObject.SetActive(item.Rank.gameObject.activeSelf);

			ClampedItem.Star.Set(item.ScoreVal.ToString());
			ClampedItem.DisplayImage.sprite = item.DisplayImage.sprite;
			ClampedItem.HueBG.color = item.HueBG.color;
			ClampedItem.Country.sprite = item.Country.sprite;
			ClampedItem.Medal.sprite = item.Medal.sprite;
			ClampedItem.Medal.gameObject.SetActive(item.Medal.IsActive());
			ClampedItem.TreasureBase.sprite = item.TreasureBase.sprite;
			ClampedItem.NameVal = item.NameVal;
			ClampedItem.PlayerID = item.PlayerID;
			ClampedItem.ScoreVal = item.ScoreVal;
			ClampedItem.RankStatus.sprite = item.RankStatus.sprite;
			ClampedItem.RankStatus.gameObject.SetActive(item.RankStatus.gameObject.activeSelf);
		}
	}
	
	/// <summary>
	/// The rank argument is the 0-based position. Positions 0–2 get a gold, silver or bronze medal
	/// and chest scaled 1.3, 1.2 or 1.1. Every other row shows its number rank + 1 with a normal
	/// chest at scale 1. Any exception is only logged and skips the final SetActive, so that row
	/// can stay partly updated.
	/// </summary>
	void SetLeaderboardItem(LeaderboardTuple data, TourneyItemView itemView, int rank, TourneyType tourneyType) {
		try {
			// The name falls back to the player id when no profile data or no name is present.
			itemView.SetAttributes(data.PlayerData != null && data.PlayerData.Name != null ? data.PlayerData.Name : data.PlayerId, data.Score);
			if(rank == 0) {
				itemView.SetMedal(GoldMedal);
				itemView.TreasureBase.sprite = GoldChestBase;
				itemView.TreasureBase.transform.localScale = 1.3f * Vector3.one;
			}
			else if(rank == 1) {
				itemView.SetMedal(SilverMedal);
				itemView.TreasureBase.sprite = SilverChestBase;
				itemView.TreasureBase.transform.localScale = 1.2f * Vector3.one;
			}
			else if(rank == 2) {
				itemView.SetMedal(BronzeMedal);
				itemView.TreasureBase.sprite = BronzeChestBase;
				itemView.TreasureBase.transform.localScale = 1.1f*Vector3.one;
			}
			else {
				itemView.SetRank(rank + 1);
				itemView.TreasureBase.sprite = NormalChestBase;
				itemView.TreasureBase.transform.localScale = Vector3.one;
			}
			// Flags load from Resources by lower-cased country code. An unknown code falls back to
			// the "Flags/Country" sprite.
			Sprite countryFlag = Resources.Load<Sprite>("Flags/" + data.Country.ToLower());
			if(countryFlag != null) {
				itemView.Country.sprite = countryFlag;
			}
			else {
				itemView.Country.sprite = Resources.Load<Sprite>("Flags/Country");
			}
			if(data.PlayerData != null) {
				ProfileChangeView.Avtaar Avtar = PlayerAvtaarPopup.GetAvtarFromId(data.PlayerData.AvtaarId);
				itemView.DisplayImage.sprite = Avtar.Sprite;
				itemView.HueBG.color = Avtar.Color;
			}

			if(data.PlayerId != null) {
				itemView.PlayerID = data.PlayerId;
				

				// The pinned row's status is overwritten on every row. For the league,
				// SetClampedItem runs after the loop and copies the local player's status back
				// into it.
				SetRankStatus(DalmelixTourneyManager.Instance.GetPlayerRankStatus(data.PlayerId, tourneyType), itemView.RankStatus);
				ClampedItem.RankStatus.sprite = itemView.RankStatus.sprite;
				ClampedItem.RankStatus.gameObject.SetActive(itemView.RankStatus.gameObject.activeSelf);
			}
			else {
				Debug.LogError("PlayerID null for " + data.PlayerData.Name);
			}
			// The local player's row is drawn fully opaque; other rows have background alpha 0.25.
			// The row shows the local name and avatar instead of the server values, and its rank
			// status is recomputed from the cached rank.
			if(data.PlayerId == DalmelixTourneyManager.Instance.LocalTourneyData.PlayerId) {
				var color = itemView.BGImage.color;
				itemView.BGImage.color = new Color(color.r, color.g, color.b, 1);
				itemView.Name.Set(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName);
				//Set player local Rank status 
				SetPlayerRankStatus(tourneyType, (rank + 1), itemView.RankStatus);
				ProfileChangeView.Avtaar Avtar = PlayerAvtaarPopup.GetAvtarFromId(DalmelixTourneyManager.Instance.LocalTourneyData.PlayerProfileId);
				itemView.DisplayImage.sprite = Avtar.Sprite;
			}
			else {
				var color = itemView.BGImage.color;
				itemView.BGImage.color = new Color(color.r, color.g, color.b, 0.25f);
			}
			itemView.gameObject.SetActive(true);
		} catch(Exception e) {
			Debug.LogError("Handled Error :" + e.Message);
		}

	}

	/// <summary>
	/// Compares the new 1-based rank with the cached rank for this board, then stores the new rank,
	/// so the next refresh compares against this one. Last-season rows always hide the status icon.
	/// </summary>
	void SetPlayerRankStatus(TourneyType tourneyType, int rank, Image rankStatusImage) {
		switch(tourneyType) {
		case TourneyType.LEAGUE:
			SetRankStatus(DalmelixTourneyManager.Instance.CompareRank(rank, DalmelixTourneyManager.Instance.LocalTourneyData.CachedLeagueRank), rankStatusImage);
			DalmelixTourneyManager.Instance.LocalTourneyData.CachedLeagueRank = rank;
			break;
		case TourneyType.COUNTRY:
			SetRankStatus(DalmelixTourneyManager.Instance.CompareRank(rank, DalmelixTourneyManager.Instance.LocalTourneyData.CachedCountryRank), rankStatusImage);
			DalmelixTourneyManager.Instance.LocalTourneyData.CachedCountryRank = rank;
			break;
		case TourneyType.GLOBAL:
			SetRankStatus(DalmelixTourneyManager.Instance.CompareRank(rank, DalmelixTourneyManager.Instance.LocalTourneyData.CachedGlobalRank), rankStatusImage);
			DalmelixTourneyManager.Instance.LocalTourneyData.CachedGlobalRank = rank;
			break;
		case TourneyType.PREMIUM:
			SetRankStatus(DalmelixTourneyManager.Instance.CompareRank(rank, DalmelixTourneyManager.Instance.LocalTourneyData.CachedPremiumRank), rankStatusImage);
			DalmelixTourneyManager.Instance.LocalTourneyData.CachedPremiumRank = rank;
			break;
		case TourneyType.LAST_SEASON:
			SetRankStatus(RankStatus.UNKNOWN, rankStatusImage);
			break;
		}
	}

	/// <summary>
	/// Runs when the MoveMeToTourney animation finishes and shows the notification badge; Show
	/// hides the badge again.
	/// </summary>
	void SetTourneyNotification() {
		if(TourneyNotification != null) {
			TourneyNotification.SetActive(true);
		}
	}
	/// <summary>
	/// Turns the icon on before choosing its sprite. NO_CHANGE keeps whatever sprite the image
	/// already has, and UNKNOWN hides the icon. If an exception is thrown, the icon is hidden.
	/// </summary>
	void SetRankStatus(RankStatus rankStatus, Image rankStatusImage) {
		try {
			rankStatusImage.gameObject.SetActive(true);
			switch(rankStatus) {
			case RankStatus.DOWN:
				rankStatusImage.sprite = RankDown;
				break;
			case RankStatus.UP:
				rankStatusImage.sprite = RankUp;
				break;
			case RankStatus.NO_CHANGE:
				break;
			case RankStatus.UNKNOWN:
				rankStatusImage.gameObject.SetActive(false);
				break;
			}
		} catch {
			Debug.LogWarning("no sprite found for rank status");
			rankStatusImage.gameObject.SetActive(false);
		}
    }
	//refreshes global leaderboard in tourney manager
	void GetGlobalLeaderboard() {
		DalmelixTourneyManager.Instance.GetTourneyLeaderboard();
	}

	/// <summary>
	/// These wrappers only forward the request to the manager and change nothing in this component.
	/// </summary>
	void GetLeagueLeaderboard() {
		DalmelixTourneyManager.Instance.GetLeagueLeaderboard();
	}

	void GetCountryLeaderboard() {
		DalmelixTourneyManager.Instance.GetCountryLeaderboard();
	}

	void GetPremiumLeaderboard() {
        DalmelixTourneyManager.Instance.GetPremiumLeaderboard();
    }
	


	/// <summary>
	/// Hides the pinned row first. It is restored only when the player is in a league; otherwise
	/// the register popup is shown and the pinned row stays hidden. Every tab handler sends the
	/// same pair of analytics hits, one to each analytics service.
	/// </summary>
	public void OnLeagueButtonClick() {
		ResetDefaults();
		if(DalmelixTourneyManager.Instance.IsPlayerInLeague()) {
			HideRegisterForTourneyPopup();
			SetClampedItem();
		}
		else {
			if (DalmelixTourneyManager.Instance.LocalTourneyData.SavedSignUp != null)
			{
				ShowRegisterForTourneyPopup(string.Empty);
			}
			else
			{
				ShowRegisterForTourneyPopup(string.Empty);
			}
			ClampedItem.gameObject.SetActive(false);
		}
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_LEAGUE));
		LeagueParent.gameObject.SetActive(true);
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.League);
		WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyLeague", string.Empty, -1);
		ValbeNexbaseAnalytics.SendButtonHit("TourneyLeague", "MapButton");
	}

	/// <summary>
	/// Global also activates its content root, which the country and premium handlers do not.
	/// </summary>
	public void OnGlobalButtonClick() {
		ResetDefaults();
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_GLOBAL));
		GlobalParent.gameObject.SetActive(true);
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Global);
		WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyGlobal", string.Empty, -1);
		ValbeNexbaseAnalytics.SendButtonHit("TourneyGlobal", "MapButton");
	}

	public void OnCountryButtonClick() {
		ResetDefaults();
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_COUNTRY));
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Country);
		WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyCountry", string.Empty, -1);
		ValbeNexbaseAnalytics.SendButtonHit("TourneyCountry", "MapButton");
	}

	public void OnPremiumButtonClick() {
		ResetDefaults();
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURYEY_VIP));
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Premium);
		WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyPremium", string.Empty, -1);
		ValbeNexbaseAnalytics.SendButtonHit("TourneyPremium", "MapButton");
	}
	
	public void OnPlayerProfileClick() {
		ResetDefaults();
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_PROFILE));
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.Profile);
		WelrinorGoogleAnalytics.Instance.SendEventHit("TourneyButton", "TourneyProfile", string.Empty, -1);
		ValbeNexbaseAnalytics.SendButtonHit("TourneyProfile", "MapButton");
	}

	public void OnPlayerNameEditClick() {
		PlayerNameChangePopup.Show();
	}

	/// <summary>
	/// The info panel is activated before its tween plays; closing tweens it out through
	/// CloseDisable.
	/// </summary>
	public void OnInfoClick() {
		TourneyInfoUI.SetActive(true);
		TourneyInfoUI.GetComponent<PlaneTweener>().Show();
	}

	public void OnInfoClose() {
		TourneyInfoUI.GetComponent<PlaneTweener>().CloseDisable();
	}

	/// <summary>
	/// Unlike the other tabs, this handler does not hide the pinned row, and it redraws last-season
	/// rows straight from the manager's stored data.
	/// </summary>
	public void OnLastSeasonClick() {
		TourneyUITransitions.MoveUITo(TourneyUITransitions.Tab.LastSeason);
		TourneyHeader.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_LAST_SEASON));
		OnLastSeasonLeaderboardRefresh();
	}

	void ShowRegisterForTourneyPopup(string info) {
		RegisterForTourneyPopup.SetActive(true);
	}

	void HideRegisterForTourneyPopup() {
		RegisterForTourneyPopup.SetActive(false);
	}

	/// <summary>
	/// Hides the pinned league row; each tab switch calls this so the row shows only where the
	/// league handler restores it.
	/// </summary>
	void ResetDefaults() {
		ClampedItem.gameObject.SetActive(false);
	}

	/// <summary>
	/// The steps run in this order: clear the error popup, show the content, refresh the profile,
	/// then open the loading overlay that OnTourneyResponse closes. Next it requests every
	/// leaderboard, shows the register popup when the player has no league and shows the offline
	/// popup when offline. The league tab opens only on the first call, and the notification badge
	/// is always cleared.
	/// </summary>
	public void Show() {
		ResponseErrorInfoPopup.SetActive(false);
		TourneyPopupContent.SetActive(true);
		SetProfile();
		LoadingPopup.SetActive(true);
		DalmelixTourneyManager.Instance.GetAllLeaderboards();
		if(!DalmelixTourneyManager.Instance.IsPlayerInLeague()) {
			ShowRegisterForTourneyPopup(string.Empty);
		}

		if (WelrinorReachability.Instance.IsOffline)
		{
			OfflinePopup.SetActive(true);
		}

		BottomBarTween.Show();

		if (FirstTime)
		{
			FirstTime = false;
			OnLeagueButtonClick();
		}
		TourneyNotification.SetActive(false);
	}

	/// <summary>
	/// Content and bottom bar both tween out through CloseDisable.
	/// </summary>
	public void Hide() {
		TourneyPopupContent.GetComponent<PlaneTweener>().CloseDisable();
		BottomBarTween.CloseDisable();
	}

	/// <summary>
	/// Sets the manager's stub flag to the negation of ToggleTest and asks the manager to refresh
	/// tourney data.
	/// </summary>
	public void TestTourneyStub() {
		DalmelixTourneyManager.Instance.TestFromStub = !ToggleTest;
		DalmelixTourneyManager.Instance.RefreshTourneyData();
	}
}
