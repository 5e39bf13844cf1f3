/*
 * Unlocks platform achievements when the scene starts, based on the player's best ranks. Premium,
 * global and league ranks come from the tourney manager's local data. Key-count and time ranks
 * come from ObscuredPrefs under the two keys below. Each check does nothing while the login
 * manager reports no connection. A tier unlocks only when its progress is not yet 100 and the rank
 * equals that tier's place. The five checks are independent, so their order in Start does not
 * matter, and a check missed while offline runs again on the next Start.
 */
using UnityEngine;
using SA.Common.Pattern;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor.Dalmelix.API
{
    public class TrackAchievements : MonoBehaviour
    {
        /// <summary>
        /// These prefs keys hold the best time and key-count ranks. They are read with a default of
        /// 0, which matches no tier, so a rank that was never stored unlocks nothing.
        /// </summary>
        public const string HIGH_TIME_PP_RANK = "NScoreManger.NeverlandHighTimeRank";
        public const string HIGH_KEY_COUNT_PP_RANK = "NScoreManger.NeverlandKeyCountRank";

        void Start()
        {
            CheckForVIPAchievement();
            CheckForGlobalAchievement();
            CheckForLeagueAchievement();
			CheckForKeyAchievement();
			CheckForTimeAchievement();
        }

        /// <summary>
        /// Premium ranking has a single tier: only a best rank of exactly 1 unlocks
        /// RicherThanTheRichest.
        /// </summary>
        private void CheckForVIPAchievement()
        {
			long rank = WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.BestPremiumRank;
			Debug.Log("check for key achievements rank is" + rank);
			// The rank is read before the connection check, but nothing is sent or unlocked while
			// disconnected.
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
            {
                // Progress is compared with 100, so an achievement already at full progress is not
                // unlocked again.
                if ( UM_GameServiceManager.Instance.GetAchievementProgress("RicherThanTheRichest") != 100 )
                {
                    Debug.Log("not unlocked");
					if ( rank == 1 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("RicherThanTheRichest");
                    }
                }
            }
        }

		/// <summary>
		/// Each tier is tested separately against the same rank, so one rank unlocks at most one of
		/// the three. For example, a best league rank of 2 passes only the SilverLine test.
		/// </summary>
		private void CheckForLeagueAchievement()
		{
			long rank = WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.BestLeagueRank;
			Debug.Log("check for key achievements rank is" + rank);
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
			{
				if (UM_GameServiceManager.Instance.GetAchievementProgress("RoadtoGlory") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 1 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("RoadtoGlory");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("SilverLine") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 2 )
                    {
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("SilverLine");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("BronzeCrown") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 3 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("BronzeCrown");
					}
				}
			}
		}

		/// <summary>
		/// Ranks of 4 and above, and 0 or negative values, fall through all three tiers.
		/// </summary>
		private void CheckForGlobalAchievement()
		{
			long rank = WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.BestGlobalRank;
			Debug.Log("check for key achievements rank is" + rank);
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
			{
				if (UM_GameServiceManager.Instance.GetAchievementProgress("GlobalChamp") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 1 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("GlobalChamp");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("ShiningKnight") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 2 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("ShiningKnight");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("CrownJewel") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 3 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("CrownJewel");
					}
				}
			}
		}

		/// <summary>
		/// This follows the same three-tier pattern as the league check, fed from the stored prefs
		/// rank instead of the tourney data.
		/// </summary>
		private void CheckForTimeAchievement()
		{
			long rank = ObscuredPrefs.GetLong( HIGH_TIME_PP_RANK, 0 );
			Debug.Log("check for time achievements rank is" + rank);
			if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
			{
				Debug.Log("connected");
				if (UM_GameServiceManager.Instance.GetAchievementProgress("TimeTraveller") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 1 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("TimeTraveller");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("TimeTracker") != 100)
				{
					Debug.Log("not unlocked");
					if ( rank == 2 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("TimeTracker");
					}
				}
				if (UM_GameServiceManager.Instance.GetAchievementProgress("JustInTime") != 100)
				{
					Debug.Log("not unlocked");

					if ( rank == 3 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("JustInTime");
					}
				}
			}
		}

        /// <summary>
        /// This mirrors the time check with the key-count rank: 1, 2 and 3 unlock KeyMaster,
        /// KeyCollector and KeySignature respectively.
        /// </summary>
        private void CheckForKeyAchievement()
        {
			long rank = ObscuredPrefs.GetLong( HIGH_KEY_COUNT_PP_RANK, 0 );
            Debug.Log("check for key achievements rank is" + rank);
            if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
            {
				if ( UM_GameServiceManager.Instance.GetAchievementProgress("KeyMaster") != 100 )
				{
					Debug.Log("not unlocked");
					if ( rank == 1 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("KeyMaster");
					}
				}
				if ( UM_GameServiceManager.Instance.GetAchievementProgress("KeyCollector") != 100 )
				{
					Debug.Log("not unlocked");

					if ( rank == 2 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("KeyCollector");
					}
				}
				if ( UM_GameServiceManager.Instance.GetAchievementProgress("KeySignature") != 100 )
				{
					Debug.Log("not unlocked");

					if ( rank == 3 )
					{
						Debug.Log(" unlocked");
						UM_GameServiceManager.Instance.UnlockAchievement("KeySignature");
					}
				}

			}
        }


    }
}
