/*
 * Stands in for a tourney server. Request overwrites the local player's name, profile id, id and
 * country in DalmelixTourneyManager's LocalTourneyData with fixed values, then builds a
 * TourneyResponse in which only the sections whose operation field on the request is non-null are
 * filled. The finished response goes out through the static StubResponse event before Request
 * returns, so subscribers run inside this call. Every requested leaderboard section gets its own
 * freshly generated list, and the tourney info describes a running T1 followed by T2.
 */
using Google2u;
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityTimer;
using static UnityTimer.Timer;
using Tournament;
using System;
using System.Collections.Generic;

public class TourneyResponseStub : WelrinorSingleton<TourneyResponseStub>
{
    /// <summary>
    /// Starting with an empty delegate lets Request raise the event without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public static event Action<TourneyResponse> StubResponse = delegate { };

    internal void Request(TourneyRequest tourneyRequest)
    {
        WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.PlayerName = "Player4821";
        WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.PlayerProfileId = 7;
        WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.PlayerId = "$$";
        WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.PlayerCountry = "in";
        TourneyResponse tourneyResponse = new TourneyResponse();


        if (tourneyRequest.OpGetLeagueLb != null)
        {
            tourneyResponse.lbLeague = GenerateLeaderboard();
        }

        if (tourneyRequest.OpGetCountryLb != null)
        {
            tourneyResponse.lbCountry = GenerateLeaderboard();
        }

        if (tourneyRequest.OpGetTourneyLb != null)
        {
            tourneyResponse.lbTourney = GenerateLeaderboard();
        }

        if (tourneyRequest.OpGetPremiumLb != null)
        {
            tourneyResponse.lbPremium = GenerateLeaderboard();
        }

        if (tourneyRequest.OpGetTourneyInfo!=null)
        {
            tourneyResponse.activeTourneyInfo = new List<TourneyServerObject>();
            TourneyServerObject tourneyServerObject = new TourneyServerObject();
            // T1 started 24 hours before now and ends 3 minutes after now, so it is already
            // running with about three minutes left.
            tourneyServerObject.StartDate = UnbiasedTime.Instance.UtcNow().AddHours(-24);
            tourneyServerObject.EndDate = UnbiasedTime.Instance.UtcNow().AddMinutes(3);
            tourneyServerObject.TourneyId = "T1";

            tourneyResponse.activeTourneyInfo.Add(tourneyServerObject);

            TourneyServerObject tourneyServerObject2 = new TourneyServerObject();
            tourneyServerObject2.StartDate = tourneyServerObject.EndDate.AddMinutes(1);
            // T2 starts one minute after T1 ends, but its end is computed from T1's start, so it
            // ends 7 days minus 24 hours, that is 6 days, after now.
            tourneyServerObject2.EndDate = tourneyServerObject.StartDate.AddDays(7);
            tourneyServerObject2.TourneyId = "T2";

            tourneyResponse.activeTourneyInfo.Add(tourneyServerObject2);

        }

        if(tourneyRequest.OpSaveTourneyScore!=null)
        {

        }

        if(tourneyRequest.OpSaveTourneySignup!=null)
        {
        }

        if (tourneyRequest.OpGetTourneySignup!=null)
        {
            tourneyResponse.mySignup = new SavedSignup();
            tourneyResponse.mySignup.LeagueId = WelrinorRandom.pickRandom(1, 2).ToString();
            tourneyResponse.mySignup.PlayerId = "$$";
            tourneyResponse.mySignup.TourneyId = "T1";
        }
        
        StubResponse(tourneyResponse);

        PopulateSampleReward();
    }

    private void PopulateSampleReward()
    {
    }

    /// <summary>
    /// Builds 31 rows: 15 generated players scored 150 down to 10 in steps of 10, then the local
    /// player at 44, then another 15 rows in the same pattern. PlayerIds "15" to "1" therefore each
    /// appear twice, and the list as a whole is not sorted by score.
    /// </summary>
    private List<LeaderboardTuple> GenerateLeaderboard()
    {
        List<LeaderboardTuple> leaderboardTuples = new List<LeaderboardTuple>();

        for (int i = 15; i > 0; i--)
        {
            LeaderboardTuple tuple = new LeaderboardTuple();

            tuple.Country = "in";
            tuple.PlayerId = i.ToString();
            tuple.PlayerData = new PlayerData(1,RandomNameUtil.GetRandomName());
            tuple.Score = i * 10;
            tuple.TourneyId = "T1";

            leaderboardTuples.Add(tuple);
        }

        LeaderboardTuple myTuple = new LeaderboardTuple();

        myTuple.Country = "in";
        myTuple.PlayerId = "$$";
        myTuple.PlayerData = new PlayerData(4, "Player4821");
        myTuple.Score = 44;
        myTuple.TourneyId = "T1";

        leaderboardTuples.Add(myTuple);

        for (int i = 15; i > 0; i--)
        {
            LeaderboardTuple tuple = new LeaderboardTuple();

            tuple.Country = "in";
            tuple.PlayerId = i.ToString();
            tuple.PlayerData = new PlayerData(1,RandomNameUtil.GetRandomName());
            tuple.Score = i * 10;
            tuple.TourneyId = "T1";

            leaderboardTuples.Add(tuple);
        }



        return leaderboardTuples;
    }
}
