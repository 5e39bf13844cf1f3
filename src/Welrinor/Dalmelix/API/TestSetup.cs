/*
 * An Inspector-driven test harness for the tournament client. Its public fields supply ids,
 * scores, a colour and toggles, and its methods build and send requests or exercise helpers.
 * SendTourneyRequest reads the boolean toggles, adds one operation for each enabled toggle to a
 * single request, and hands that request to the tourney manager singleton. The other methods turn
 * an HSV vector into an image colour, build reward patterns, share a dynamic link, write a
 * generated name list to persistent storage, and create link-friend records. No state is kept
 * between calls beyond the serialized fields.
 */
using System;
using System.Collections.Generic;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using UnityEngine;
using Welrinor.Dalmelix.API;

namespace Welrinor.Dalmelix.API
{
public class TestTourney : MonoBehaviour
{
	public string PlayerId;
	public string PlayerName;
	public bool IsPremium;

	public int Level;
	public int Score;
	public int Skill;
	public string TourneyId;

	public string LeagueId;
	public string Country;
	public TourneyRewardPopupView TourneyRewardPopupView;
	public Vector3 HSV;
	public UnityEngine.UI.Image TestImage;

	/// <summary>
	/// Each toggle below enables one operation in SendTourneyRequest, and any combination can go
	/// out together in one request.
	/// </summary>
	public bool GetTourneyInfo;
	public bool GlobalLeaderboard;
	public bool CountryLeaderboard;
	public bool LeagueLeaderboard;
	public bool PremiumLeaderboard;
	public bool RegisterTourney;
	public bool GetTourneyLeagueFromSignup;
	public bool SendScore;
	public bool GetTourneyScore;

	private void OnReceivningResponse(TourneyResponse res)
	{
	}

	public void CovertToColor()
	{
		// GetColor is called four times with the same HSV input, once per channel, and the four
		// results are recombined into a new Color.
		TestImage.color = new Color(HueToColorUtility.GetColor(HSV).r,
			HueToColorUtility.GetColor(HSV).g,
			HueToColorUtility.GetColor(HSV).b,
			HueToColorUtility.GetColor(HSV).a);
	}

	public void SendEmptyData()
	{
		
	}
	public void TestReward()
	{
		// Builds a tourney around an empty server object and gives it league, global and premium
		// rewards with single-rank ranges of 1, 3 and 13, each worth 30 coins and 5 power-ups.
		Tourney t = new Tourney(new TourneyServerObject());
		t.LeagueReward= new PrizePattern();
		t.LeagueReward.RankRange=new List<int>();
		t.LeagueReward.RankRange.Add(1);
		t.LeagueReward.Rank = 1;
		t.LeagueReward.Coin = 30;
		t.LeagueReward.PowerUp = 5;
		t.GlobalReward= new PrizePattern();
		t.GlobalReward.RankRange=new List<int>();
		t.GlobalReward.RankRange.Add(3);
		t.GlobalReward.Rank = 3;
		t.GlobalReward.Coin = 30;
		t.GlobalReward.PowerUp = 5;
		
		t.PremiumReward=new PrizePattern();
		t.PremiumReward.RankRange=new List<int>();
		t.PremiumReward.RankRange.Add(13);
		t.PremiumReward.Coin = 30;
		t.PremiumReward.Rank = 13;
		t.PremiumReward.PowerUp = 5;
	}
	public string CreateDynamicLink()
	{
		return WelrinorSingleton<ValbeNex.ValbeNexDynamicLinks>.Instance.GetDynamicLink();
	}

	public void ShareDynamicLink()
	{
		// The link comes from the dynamic-links singleton and is passed to the social share
		// utility along with the fixed game id string.
		string link = CreateDynamicLink();
		WelrinorSocialShareUtility.ShareMedia("FrozenPop", link);
	}
	public void SendTourneyRequest()
	{
		// One request object collects every enabled operation, because each Add call sets a
		// separate property, so several toggles are sent together in a single SendRequest.
		TourneyRequest tourneyRequest = new TourneyRequest("FrozenPop");
		if (GetTourneyScore)
		{
			tourneyRequest.AddGetTourneyScore(new TourneyAndPlayer(TourneyId, PlayerId));
		}

		if (GetTourneyInfo)
		{
			tourneyRequest.AddTourneyInfo(new TourneyInfo(true));
		}
		if (GlobalLeaderboard)
		{
			tourneyRequest.AddToruneyLeaderboard(new Leaderboard(TourneyId));
		}
		if (PremiumLeaderboard)
		{
			tourneyRequest.AddPremiumLeaderboard(new Leaderboard(TourneyId));

		}
		if (CountryLeaderboard)
		{
			tourneyRequest.AddCountryLeaderboard((new CountryLeaderboard(TourneyId, Country)));

		}
		if (LeagueLeaderboard)
		{
			tourneyRequest.AddGetLeagueLeaderboard(new LeagueLeaderboard(TourneyId, LeagueId));

		}
		if (RegisterTourney)
		{
			tourneyRequest.AddTourneySignupDetails(new TourneySignUpDetials(TourneyId, PlayerId, Country,new CustomSkill(Skill)));
		}
		if (GetTourneyLeagueFromSignup)
		{
			tourneyRequest.AddGetLeague(new TourneyAndPlayer(TourneyId, PlayerId));
		}
		if (SendScore)
		{
			// The score is keyed by the level number as text, so Level 12 and Score 500 pass the
			// key "12" with the value 500; PlayerData always gets 2 as its first argument.
			tourneyRequest.AddTourneyScore(new TourneyInstanceForScore(TourneyId, LeagueId, PlayerId, IsPremium, Country,new PlayerData(2,PlayerName),new ScoreFormat().AddScore(Level.ToString(),Score)));
		}
		WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tourneyRequest);
	}


	public void GetAllPossibleUserNames()
	{
		PlayerNamingOptions p =
			WelrinorJsonConvert.Deserialize<PlayerNamingOptions>(Resources.Load<TextAsset>("PlayerNamingOptions").ToString());
		// Despite the local names, Noun holds the Adjectives list and Adjective holds the Nouns
		// list, so each generated name starts with an adjective entry.
		List<string> Noun = p.Adjectives;
		List<string> Adjective = p.Nouns;
		List<String> possibleNames=new List<string>();
		// Every pairing gets 100 numbered variants from 0 to 99, so the list holds adjectives ×
		// nouns × 100 entries; for example, 10 adjectives and 20 nouns give 20,000 names.
		foreach (var n in Noun)
		{
			foreach (var ad in Adjective)
			{
				for (int j = 0; j < 100; j++)
				{
					possibleNames.Add(n + ad + j);
				}
			}
		}

		// Overwrites the file "Name" under the persistent data path with the whole list as one
		// JSON array.
		System.IO.File.WriteAllText(Application.persistentDataPath + "/Name",
			Newtonsoft.Json.JsonConvert.SerializeObject(possibleNames));
		Debug.Log("hogaya kaam at: "+Application.persistentDataPath + "/Name");
	}

	public void ShowTest()
	{
		WelrinorSingletonSafe<WelrinorToast>.Instance.ShowWelrinor(PlayerId,4);
	}

	public void CheckFriendsList()
	{
		WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.GetLinkFriendsNow();
		// Logs each friend id from the manager's local list and skips the loop when that list is
		// null.
		if (WelrinorSingleton<DalmelixLinkFriendsManager>.HasInstance)
		{
			if (WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.LocalLinkFriendData.LinkFriends != null)
			{
				foreach (LinkFriend linkFriend in WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.LocalLinkFriendData
					.LinkFriends)
				{
					Debug.Log(linkFriend.FriendId);
				}
			}
		}
	}

	public void CreateFriend(string friendId)
	{
		// Builds a referral record from the current user to friendId and only logs its JSON,
		// without sending it.
		LinkFriend pairFriend=new LinkFriend()
		{
			GameId = "FrozenPop",
			UserId = WelrinorSingleton<Dalmelix>.Instance.UserId,
			FriendId = friendId,
			
			
			IsReferral = true
		};
		Debug.Log("LinkFriend= "+pairFriend.ToJson());
	}

	public void BeAReferal(string referalId)
	{
		// The roles are reversed from CreateFriend: the current user becomes the friend and
		// referalId becomes the user, one LinkReward(0, 10) is attached, and the record is sent
		// through CreateFriendNow.
		LinkFriend pairFriend=new LinkFriend();
		pairFriend.FriendId = WelrinorSingleton<Dalmelix>.Instance.UserId;
		pairFriend.UserId = referalId;
		
			
		pairFriend.IsReferral = true;
		pairFriend.GameId = "FrozenPop";

		pairFriend.FriendRewards=new List<LinkReward>();
		pairFriend.FriendRewards.Add(new LinkReward(0,10));
		WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.CreateFriendNow(pairFriend);
	}
}
}

public class TestMogasAPI : MonoBehaviour
{
}
