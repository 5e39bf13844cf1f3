/*
 * Keeps the player's tournament state for the Dalmelix backend. It loads a LocalTourneyData
 * snapshot from ObscuredPrefs and asks the server, or TourneyResponseStub when TestFromStub is
 * set, for active tourneys, leaderboards, league assignment and sign-ups, then merges each reply
 * back into that snapshot. Every outgoing call passes through SendRequest, which saves first and
 * routes the server reply through PopulateResponse into UpdateLocalCopy, where response data is
 * written and the leaderboard events are raised. LocalTourneyData is the state all members share:
 * its OnGoingTourneyId and PreviousTourneyId choose which tourney queries, scores and rewards act
 * on. Initialize has to run before the getters return real data, and Save also reschedules local
 * notifications for the ongoing tourney.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Welrinor.Notification;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Reached through WelrinorSingleton&lt;DalmelixTourneyManager&gt;.Instance. It is also the
    /// object whose StartCoroutine runs the network calls in SendRequest, so pending calls end with
    /// it if it is destroyed or its GameObject is deactivated.
    /// </summary>
    public class DalmelixTourneyManager : WelrinorSingleton<DalmelixTourneyManager>
    {
        /// <summary>
        /// Each event starts with an empty handler, so the class raises them directly with no null
        /// check even when nobody has subscribed. The bool reports success. OnTourneyResponse
        /// carries the raw reply text or a short reason. The leaderboard events carry row lists,
        /// and RefreshAllLeaderboards sends a new empty list with false when a board has not
        /// arrived.
        /// </summary>
        public static event Action<bool, string> OnTourneyResponse = (a, b) => { };
        public static event Action<bool, List<LeaderboardTuple>> CountryLeaderboardRefresh = (a, b) => { };
        public static event Action<bool, List<LeaderboardTuple>> LeagueLeaderboardRefresh = (a, b) => { };
        public static event Action<bool, List<LeaderboardTuple>> GlobalLeaderboardRefresh = (a, b) => { };
        public static event Action<bool, List<LeaderboardTuple>> PremiumLeaderboardRefresh = (a, b) => { };
        /// <summary>
        /// Raised from CheckForReward once a league or global prize has been matched to the
        /// player's rank in a tourney whose end date has passed.
        /// </summary>
        public static event Action<Tourney> RewardAvailable = (a) => { };

        /// <summary>
        /// ObscuredPrefs keys. The first holds the unlock flag written by SetIsTourneyUnlocked. The
        /// second holds the LocalTourneyData JSON written by Save and read by GetFromLocal.
        /// Renaming either loses the data already stored under the old key.
        /// </summary>
        public static string TOURNEY_UNLOCK_KEY = "DalmelixTourneyManager.IsTourneyUnlocked";
        public static string TOURNEY_LOCAL_DATA = "DalmelixTourneyManager.LocalTourneyData";

        /// <summary>
        /// When true, SendRequest hands requests to TourneyResponseStub and reports success at
        /// once. Its replies reach UpdateLocalCopy through the StubResponse subscription made in
        /// OnEnable. IsRefreshing is set when a real request goes out and cleared when
        /// UpdateLocalCopy completes or the callback reports failure; RefreshTourneyData does
        /// nothing while it is set.
        /// </summary>
        public bool TestFromStub = false;
        public bool IsRefreshing = false;

        /// <summary>
        /// Read from ValbeNexConfig on every access. When false and TestFromStub is off,
        /// SendRequest sends nothing, Initialize skips the active-tourney request and SendScore
        /// returns without doing anything.
        /// </summary>
        public bool IsTourneyEnable
        {
            get
            {
                return ValbeNex.ValbeNexConfig.ENABLE_TOURNEY;
            }
        }
        /// <summary>
        /// Gates notification scheduling in Save and the result of CanShowTourneyUI. It returns the
        /// same value as IsTourneyEnable.
        /// </summary>
        public bool IsTourneyUIEnable
        {
            get
            {
                return IsTourneyEnable;
            }
        }

        /// <summary>
        /// Shared state for every member. Initialize assigns it from GetFromLocal, which returns a
        /// new object rather than null, so the null checks below matter only for calls that arrive
        /// before Initialize.
        /// </summary>
        public LocalTourneyData LocalTourneyData;
        /// <summary>
        /// Minimum gap in seconds between active-tourney requests, and the length given to the
        /// leaderboard throttle event. Example: 60 seconds after the last active-tourney request,
        /// SendActiveTourneyRequest sends nothing; after 91 seconds it sends again and stamps the
        /// new time.
        /// </summary>
        public const float REFRESH_SECONDS_LEADERBOARD = 90.0f;
        /// <summary>
        /// Name of the WelrinorEventManager timer. UpdateLocalCopy resets it whenever a global
        /// leaderboard arrives, and the Get*Leaderboard methods call the server only when IsReady
        /// returns true for it.
        /// </summary>
        public const string EVENT_LAST_FETCH_LEADERBOARD = "DalmelixTourneyManager.EVENT_LAST_FETCH_LEADERBOARD";

        private void OnEnable()
        {
            // Each handler is removed before it is added. This keeps one subscription per event
            // even if OnEnable runs twice without OnDisable, so a single event does not run a
            // handler twice.
            Dalmelix.OnConnected -= OnPlayerIdSync;
            Dalmelix.OnConnected += OnPlayerIdSync;

            WelrinorReachability.InternetAvailable -= OnInternetAvailable;
            WelrinorReachability.InternetAvailable += OnInternetAvailable;

            TourneyResponseStub.StubResponse -= UpdateLocalCopy;
            TourneyResponseStub.StubResponse += UpdateLocalCopy;
        }

        private void OnDisable()
        {
            Dalmelix.OnConnected -= OnPlayerIdSync;
            TourneyResponseStub.StubResponse -= UpdateLocalCopy;
            WelrinorReachability.InternetAvailable -= OnInternetAvailable;
        }
        /// <summary>
        /// Runs when the connection comes back. It saves the current state and then reruns
        /// Initialize, which reloads from ObscuredPrefs; saving first keeps in-memory changes from
        /// being overwritten by that reload.
        /// </summary>
        private void OnInternetAvailable()
        {
            Save();
            Initialize();
        }

        /// <summary>
        /// Startup runs in a fixed order: load the snapshot, resolve the ongoing and previous ids,
        /// prune old tourneys, then ask for active tourneys. RefreshTourneyIds and
        /// DropDepricatedTourney read LocalTourneyData, so the load has to come first. Any
        /// exception is logged and the remaining steps are skipped.
        /// </summary>
        public void Initialize()
        {
            try
            {
                LocalTourneyData = GetFromLocal();
                RefreshTourneyIds();
                DropDepricatedTourney();
                if (IsTourneyEnable)
                {
                    SendActiveTourneyRequest();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Initialize. Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Throttles the active-tourney request with LastActiveTourneyRequestTime and
        /// REFRESH_SECONDS_LEADERBOARD, and sends unconditionally when no snapshot is loaded. The
        /// Save inside SendRequest runs before the new time is stamped, so that time reaches
        /// storage on the next Save.
        /// </summary>
        private void SendActiveTourneyRequest()
        {
            TourneyRequest tr = new TourneyRequest("FrozenPop");
            tr.AddTourneyInfo(new TourneyInfo(true));

            if (LocalTourneyData != null)
            {
                if ((UnbiasedTime.Instance.UtcNow() - LocalTourneyData.LastActiveTourneyRequestTime).TotalSeconds > REFRESH_SECONDS_LEADERBOARD)
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddTourneyInfo(new TourneyInfo(true)));
                    LocalTourneyData.LastActiveTourneyRequestTime = UnbiasedTime.Instance.UtcNow();
                }

            }
            else
            {
                SendRequest(new TourneyRequest("FrozenPop").AddTourneyInfo(new TourneyInfo(true)));
            }
        }

        /// <summary>
        /// Matches the player's position on each stored board of an ended tourney to a prize. For
        /// league, global and premium, the prize is the first PrizePattern whose RankRange contains
        /// the rank, stamped with that rank. The country board records only the rank, in a blank
        /// PrizePattern. A rank of 0 means the player is not on that board, and the board is
        /// skipped.
        /// </summary>
        private void CheckForReward(Tourney tourney)
        {
            try
            {
                Debug.Log("Reward Checked!");

                if (!tourney.IsRewardCollected && LocalTourneyData != null)
                {
                    int rank;
                    if (tourney.LeagueLeaderboard != null)
                    {
                        // Example: if the player is the third row, GetPlayerRank returns 3 and
                        // Find picks the first league pattern whose RankRange contains 3. If no
                        // range covers 3, LeagueReward becomes null.
                        rank = GetPlayerRank(tourney.LeagueLeaderboard);
                        if (rank > 0)
                        {
                            tourney.LeagueReward =
                            tourney.TourneyInfo.TournamentData.Reward.League.Find(pattern => pattern.RankRange.Contains(rank));

                            if (tourney.LeagueReward != null)
                            {
                                tourney.LeagueReward.Rank = rank;
                                Debug.Log("legue rank " + rank);
                            }
                            else
                            {
                                Debug.Log("legue rank not found");
                            }
                        }
                    }
                    if (tourney.GlobalLeaderboard != null)
                    {
                        rank = GetPlayerRank(tourney.GlobalLeaderboard);
                        if (rank > 0)
                        {
                            tourney.GlobalReward =
                            tourney.TourneyInfo.TournamentData.Reward.Global.Find(pattern => pattern.RankRange.Contains(rank));
                            if (tourney.GlobalReward != null)
                            {
                                tourney.GlobalReward.Rank = rank;
                            }
                            else
                            {
                                Debug.Log("global rank not found");
                            }
                        }
                    }

                    if (tourney.PremiumLeaderboard != null)
                    {
                        rank = GetPlayerRank(tourney.PremiumLeaderboard);
                        if (rank > 0)
                        {
                            tourney.PremiumReward =
                            tourney.TourneyInfo.TournamentData.Reward.Premium.Find(pattern => pattern.RankRange.Contains(rank));
                            if (tourney.PremiumReward != null)
                            {
                                tourney.PremiumReward.Rank = rank;
                            }
                        }
                    }

                    if (tourney.CountryLeaderboard != null)
                    {
                        rank = GetPlayerRank(tourney.CountryLeaderboard);
                        if (rank > 0)
                        {
                            tourney.CountryReward = new PrizePattern();
                            tourney.CountryReward.Rank = rank;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Debug.LogError("Handled exception " + ex.Message);
            }

            // Runs outside the try, so a failure partway through still announces any prize matched
            // before it. Only a league or global prize sets IsRewardChecked, which
            // IsRewardAvailable requires, and raises RewardAvailable.
            if (tourney.LeagueReward != null || tourney.GlobalReward != null)
            {
                Debug.Log("Reward obtained from server!");
                tourney.IsRewardChecked = true;
                RewardAvailable(tourney);
            }
        }
        /// <summary>
        /// Returns the one-based position of the local PlayerId in the list as the server ordered
        /// it, or 0 when the player is absent or an error occurs. Example: rows A, B, then the
        /// player give index 2 and rank 3.
        /// </summary>
        private int GetPlayerRank(List<LeaderboardTuple> leaderboard)
        {
            try
            {
                if (leaderboard.Exists(n => n.PlayerId == LocalTourneyData.PlayerId))
                {
                    return (leaderboard.FindIndex(tuple => tuple.PlayerId == LocalTourneyData.PlayerId) + 1);
                }
                return 0;
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
                return 0;
            }
        }

        //===================DALMELIX API INTERFACE========================
        public void SendRequest(TourneyRequest tourneyRequest)
        {
            // Saves before every request so storage matches memory even if no reply comes. In stub
            // mode, OnTourneyResponse(true) is raised right away. Otherwise the JSON goes to the
            // "tourney" lambda through DalmelixAPI.CallLambda, run as a coroutine on this object.
            // Its callback raises OnTourneyResponse before parsing, so listeners hear of success
            // before LocalTourneyData changes.
            try
            {
                Save();
                if (TestFromStub)
                {
                    WelrinorSingleton<TourneyResponseStub>.Instance.Request(tourneyRequest);
                    OnTourneyResponse(true, string.Empty);
                }
                else if (IsTourneyEnable)
                {
                    Debug.Log("tourney request ::=======>" + tourneyRequest.ToJson());
                    // Cleared by UpdateLocalCopy on success, or by the failure branch below.
                    // RefreshTourneyData waits on this flag.
                    IsRefreshing = true;
                    StartCoroutine(WelrinorSingleton<DalmelixAPI>.Instance.CallLambda("tourney", tourneyRequest.ToJson(), (success, message) =>
                    {
                        OnTourneyResponse(success, message);
                        if (success)
                        {
                            Debug.Log("tourney response ::=======>" + message);
                            PopulateResponse(message);
                        } else
                        {
                            Debug.LogError("tourney response ::=======>" + message);
                            IsRefreshing = false;
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("caught error: " + ex.Message);
            }
        }

        /// <summary>
        /// Parses the reply into a TourneyResponse and merges it. A parse failure raises
        /// OnTourneyResponse a second time, now with false, after the callback has already raised
        /// it with true.
        /// </summary>
        private void PopulateResponse(string message)
        {
            try
            {
                TourneyResponse response = new TourneyResponse();
                response.FromJson(message);
                UpdateLocalCopy(response);
            }
            catch (Exception e)
            {
                Debug.LogWarning("Catched error: Couldn't parse : " + e.Message);
                OnTourneyResponse(false, "Couldn't parse");
            }
        }

        /// <summary>
        /// Re-initialises only when no request is in flight, so repeated triggers such as resume or
        /// a signup with no ongoing tourney do not start duplicate request chains while a reply is
        /// pending.
        /// </summary>
        internal void RefreshTourneyData()
        {
            if (!IsRefreshing)
            {
                Save();
                Initialize();
            }
        }

        /// <summary>
        /// Handler for Dalmelix.OnConnected. It copies UserId into the snapshot once Dalmelix
        /// reports it is initialised with a non-empty id. It also records the country code, or the
        /// literal "Country" when no locale is known. Nothing changes when LocalTourneyData is not
        /// loaded yet, so an earlier connect leaves PlayerId unset until OnConnected fires again.
        /// </summary>
        private void OnPlayerIdSync()
        {
            if (LocalTourneyData != null)
            {
                if (WelrinorSingleton<Dalmelix>.Instance.IsInitialized && !string.IsNullOrEmpty(WelrinorSingleton<Dalmelix>.Instance.UserId))
                {
                    LocalTourneyData.PlayerId = WelrinorSingleton<Dalmelix>.Instance.UserId;
                }

                if (WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale != null)
                {
                    LocalTourneyData.PlayerCountry = WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode;
                    Debug.Log(" country code is: " + WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode);
                }
                else
                {
                    LocalTourneyData.PlayerCountry = "Country";
                }
            }
        }

        /// <summary>
        /// When IsLive reports false, moves the ongoing tourney into PreviousTourneyId. While that
        /// previous tourney's reward is uncollected, it requests the previous tourney's boards,
        /// then searches for a new live tourney. OnGoingTourneyId has to be cleared first, because
        /// TryToFindOnGoingTourney only searches while it is null.
        /// </summary>
        public void RefreshTourneyIds()
        {

            Tourney Tourney = LocalTourneyData.GetOnGoingTourney();
            if (Tourney != null)
            {
                if (!Tourney.IsLive())
                {
                    LocalTourneyData.PreviousTourneyId = Tourney.TourneyInfo.TourneyId;
                    LocalTourneyData.OnGoingTourneyId = null;
                    Debug.Log("previoustourneyId is refreshed");
                }
            }

            // The previous tourney's boards are needed because CheckForReward runs only when
            // UpdateLocalCopy receives a global board for a tourney whose end date has passed.
            if (LocalTourneyData.PreviousTourneyId != null && !LocalTourneyData.GetPreviousTourney().IsRewardCollected)
            {
                RequestPreviousLeaderboard();
            }
            TryToFindOnGoingTourney();

            Debug.Log("Tourney Ids refreshed!");
        }
        /// <summary>
        /// Runs after a new active list has been merged. It persists that list, picks an ongoing
        /// tourney if none is set, and sends one signup per stored tourney whose signup window
        /// contains the current time, with MaxLevelUnlocked as the skill. No signup is sent while
        /// PlayerId is null.
        /// </summary>
        private void CheckForActiveTourney()
        {
            Save();
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.Tournies != null)
                {
                    TryToFindOnGoingTourney();

                    foreach (Tourney Tourney in LocalTourneyData.Tournies.Values)
                    {
                        if (Tourney.TourneyInfo.SingupStartDate < UnbiasedTime.Instance.UtcNow() && Tourney.TourneyInfo. SignupEndDate > UnbiasedTime.Instance.UtcNow() && LocalTourneyData.PlayerId != null)
                        {

                            SendRequest(new TourneyRequest("FrozenPop").AddTourneySignupDetails(new TourneySignUpDetials(Tourney.TourneyInfo.TourneyId, LocalTourneyData.PlayerId, LocalTourneyData.PlayerCountry, new CustomSkill(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked))));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("could not fetch active toueny, check active toureny in Server: " + ex.Message);
            }
        }
        /// <summary>
        /// Builds one combined request for the previous tourney. The global, country and premium
        /// boards are always included; the league board is added only when that tourney's LeagueId
        /// is known. A PreviousTourneyId that is missing from Tournies makes the indexer throw,
        /// which is logged, and nothing is sent.
        /// </summary>
        private void RequestPreviousLeaderboard()
        {
            try
            {
                Tourney tourney = LocalTourneyData.Tournies[LocalTourneyData.PreviousTourneyId];
                TourneyRequest tr = new TourneyRequest("FrozenPop");
                if (tourney != null && tourney.LeagueId != null)
                {
                    tr.AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.PreviousTourneyId, tourney.LeagueId));
                }
                tr.AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.PreviousTourneyId));
                tr.AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.PreviousTourneyId, LocalTourneyData.PlayerCountry));
                tr.AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.PreviousTourneyId));
                SendRequest(tr);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Merges one reply into LocalTourneyData part by part, and each part may be absent. Active
        /// tourneys are added, or have TourneyInfo replaced, by id, then CheckForActiveTourney may
        /// send further requests. Each leaderboard list is stored on the tourney named by its first
        /// row's TourneyId, so a list for an unknown tourney is dropped. The method ends by raising
        /// the leaderboard events, saving and clearing IsRefreshing.
        /// </summary>
        private void UpdateLocalCopy(TourneyResponse tourneyResponse)
        {
            try
            {
                if (tourneyResponse.activeTourneyInfo != null && tourneyResponse.activeTourneyInfo.Count > 0)
                {
                    foreach (TourneyServerObject tourneyInfo in tourneyResponse.activeTourneyInfo)
                    {
                        if (!LocalTourneyData.Tournies.ContainsKey(tourneyInfo.TourneyId))
                        {
                            LocalTourneyData.Tournies.Add(tourneyInfo.TourneyId, new Tourney(tourneyInfo));
                        }
                        else
                        {
                            // An existing entry keeps its leaderboards, league and stars; only
                            // TourneyInfo is swapped for the server copy.
                            LocalTourneyData.Tournies[tourneyInfo.TourneyId].TourneyInfo = tourneyInfo;
                        }

                    }
                    CheckForActiveTourney();
                }

                if (tourneyResponse.lbLeague != null && tourneyResponse.lbLeague.Count > 0)
                {
                    // The Count check also skips empty lists, because the tourney id is taken from
                    // row 0.
                    if (LocalTourneyData.Tournies.ContainsKey(tourneyResponse.lbLeague[0].TourneyId))
                    {
                        string tourneyId = tourneyResponse.lbLeague[0].TourneyId;
                        LocalTourneyData.Tournies[tourneyId].LeagueLeaderboard = tourneyResponse.lbLeague;
                        LocalTourneyData.Tournies[tourneyId].LastLeagueUpdateTime = UnbiasedTime.Instance.UtcNow();
                    }
                }

                if (tourneyResponse.lbCountry != null && tourneyResponse.lbCountry.Count > 0)
                {
                    if (LocalTourneyData.Tournies.ContainsKey(tourneyResponse.lbCountry[0].TourneyId))
                    {
                        string tourneyId = tourneyResponse.lbCountry[0].TourneyId;
                        LocalTourneyData.Tournies[tourneyId].CountryLeaderboard = tourneyResponse.lbCountry;
                        LocalTourneyData.Tournies[tourneyId].LastCountryLBUpdateTime = UnbiasedTime.Instance.UtcNow();
                    }
                }

                if (tourneyResponse.lbPremium != null && tourneyResponse.lbPremium.Count > 0)
                {
                    if (LocalTourneyData.Tournies.ContainsKey(tourneyResponse.lbPremium[0].TourneyId))
                    {
                        string tourneyId = tourneyResponse.lbPremium[0].TourneyId;
                        LocalTourneyData.Tournies[tourneyId].PremiumLeaderboard = tourneyResponse.lbPremium;
                        LocalTourneyData.Tournies[tourneyId].LastPremiumLBUpdateTime = UnbiasedTime.Instance.UtcNow();

                    }
                }

                if (tourneyResponse.lbTourney != null && tourneyResponse.lbTourney.Count > 0)
                {
                    string data = tourneyResponse.lbTourney[0].TourneyId;
                    if (LocalTourneyData.Tournies.ContainsKey(data))
                    {
                        LocalTourneyData.Tournies[data].GlobalLeaderboard = tourneyResponse.lbTourney;
                        LocalTourneyData.Tournies[data].LastGlobalLBUpdateTime = UnbiasedTime.Instance.UtcNow();
                        // Only the arrival of a global board restarts the 90-second throttle.
                        // League, country and premium arrivals do not restart it.
                        WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEvent(EVENT_LAST_FETCH_LEADERBOARD, REFRESH_SECONDS_LEADERBOARD);
                        // League, country and premium boards from the same reply are merged above,
                        // so CheckForReward sees them here. A RequestPreviousLeaderboard reply
                        // therefore has every board in place before prizes are matched.
                        if (LocalTourneyData.Tournies[data].TourneyInfo.EndDate < UnbiasedTime.Instance.UtcNow())
                        {
                            CheckForReward(LocalTourneyData.Tournies[data]);
                        }
                    }
                }

                // The accepted score merges into local data and marks those levels as posted, so
                // SendScore stops including them in later batches.
                if (tourneyResponse.savedScore != null)
                {
                    LocalTourneyData.UpdateSavedScore(tourneyResponse.savedScore);
                    UpdateScorePostedTrue(tourneyResponse.savedScore);
                }

                if (tourneyResponse.savedSignup != null)
                {
                    LocalTourneyData.UpdateSavedSignUp(tourneyResponse.savedSignup);
                }

                // A signup reply takes effect only when it carries a LeagueId. It then sets that
                // tourney's league and replaces SavedSignUp. The savedSignup part above is stored
                // whether or not it has a league.
                if (tourneyResponse.mySignup != null )
                {
                    if (tourneyResponse.mySignup.LeagueId != null)
                    {
                        if (LocalTourneyData.Tournies.ContainsKey(tourneyResponse.mySignup.TourneyId))
                        {
                            LocalTourneyData.Tournies[tourneyResponse.mySignup.TourneyId].LeagueId = tourneyResponse.mySignup.LeagueId;
                        }
                        LocalTourneyData.SavedSignUp = tourneyResponse.mySignup;
                    }
                }
                RefreshAllLeaderboards();
                Save();

                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                Save();
                Debug.LogError("Handled error: " + ex.InnerException + "\n" + ex.Message);
            }
        }
        /// <summary>
        /// Sets the ongoing id and then asks for the player's league in it. The lookup uses the
        /// DalmelixLogin CognitoId as the player id, not LocalTourneyData.PlayerId.
        /// </summary>
        private void SetOnGoingTourney(string tourneyId)
        {
            LocalTourneyData.OnGoingTourneyId = tourneyId;
            GetTourneyLeagueFromSignup(WelrinorSingleton<DalmelixLogin>.Instance.CognitoId);
            Debug.Log("new tourney is assigned to OnGoingTourneyId");
        }

        /// <summary>
        /// Works only while no tourney is ongoing. It takes the first live tourney in the
        /// dictionary's enumeration order and requests its country, global and premium boards, plus
        /// a league lookup, in one call. The break limits each call to one tourney even when
        /// several are live.
        /// </summary>
        private void TryToFindOnGoingTourney()
        {
            if (LocalTourneyData.OnGoingTourneyId == null && LocalTourneyData.Tournies != null)
            {
                foreach (Tourney tourney in LocalTourneyData.Tournies.Values)
                {
                    if (tourney.IsLive())
                    {
                        SetOnGoingTourney(tourney.TourneyInfo.TourneyId);
                        SendRequest(new TourneyRequest("FrozenPop")
                                .AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.PlayerCountry))
                                .AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId))
                                .AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId))
                                .AddGetLeague(new TourneyAndPlayer(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.PlayerId)));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// For the ongoing tourney, raises each of the four leaderboard events: true with the
        /// stored list, or false with a new empty list when that board has not arrived. Nothing
        /// fires when no tourney is ongoing.
        /// </summary>
        private void RefreshAllLeaderboards()
        {
            if (LocalTourneyData.OnGoingTourneyId != null)
            {

                Tourney Tourney = LocalTourneyData.GetOnGoingTourney();
                if (Tourney.GlobalLeaderboard != null)
                {
                    GlobalLeaderboardRefresh(true, Tourney.GlobalLeaderboard);
                }
                else
                {
                    GlobalLeaderboardRefresh(false, new List<LeaderboardTuple>());
                }
                if (Tourney.LeagueLeaderboard != null)
                {
                    LeagueLeaderboardRefresh(true, Tourney.LeagueLeaderboard);
                }
                else
                {
                    LeagueLeaderboardRefresh(false, new List<LeaderboardTuple>());
                }
                if (Tourney.PremiumLeaderboard != null)
                {
                    PremiumLeaderboardRefresh(true, Tourney.PremiumLeaderboard);
                }
                else
                {
                    PremiumLeaderboardRefresh(false, new List<LeaderboardTuple>());
                }
                if (Tourney.CountryLeaderboard != null)
                {
                    CountryLeaderboardRefresh(true, Tourney.CountryLeaderboard);
                }
                else
                {
                    CountryLeaderboardRefresh(false, new List<LeaderboardTuple>());
                }
            }
        }
        /// <summary>
        /// Writes the whole snapshot as JSON to ObscuredPrefs after base.Save. Notifications are
        /// scheduled only when the UI switch is on, tourneys are unlocked and a tourney is ongoing.
        /// The notification ids they assign are set after the JSON is written, so those ids reach
        /// storage on the following Save.
        /// </summary>
        protected override void Save()
        {
            try
            {
                base.Save();
                String Tourney = WelrinorJsonConvert.Serialize(LocalTourneyData, string.Empty);
                ObscuredPrefs.SetString(TOURNEY_LOCAL_DATA, Tourney);

                if (IsTourneyUIEnable && GetIsTourneyUnlocked() && LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
                {
                    SetNextTourneyStartNotification();
                    SetTourneyEndWarningNotification();
                    SetTourneyEndNotification();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("unable to write the file: " + ex.Message);
            }
        }
        /// <summary>
        /// Removes tourneys that ended more than 30 days ago and whose reward has been collected;
        /// uncollected ones stay however old they are. Ids are gathered first because removing from
        /// a Dictionary while enumerating it throws. Example: ended 31 days ago and collected means
        /// removed; ended 29 days ago means kept.
        /// </summary>
        private void DropDepricatedTourney()
        {
            int days = 30;
            List<string> tourneyIdsToDelete = new List<string>();
            foreach (KeyValuePair<string, Tourney> kvp in LocalTourneyData.Tournies)
            {
                if (kvp.Value.TourneyInfo.EndDate + TimeSpan.FromDays(days) < UnbiasedTime.Instance.UtcNow() && kvp.Value.IsRewardCollected)
                {
                    tourneyIdsToDelete.Add(kvp.Key);
                }
            }
            foreach (string tourneyId in tourneyIdsToDelete)
            {
                LocalTourneyData.Tournies.Remove(tourneyId);
            }
        }
        /// <summary>
        /// The singleton's pause hook also refreshes tourney data, relying on RefreshTourneyData's
        /// IsRefreshing guard to avoid overlapping requests.
        /// </summary>
        protected override void RefreshPause()
        {
            base.RefreshPause();
            RefreshTourneyData();
        }
        public string GetOngoingTourneyId()
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                return LocalTourneyData.OnGoingTourneyId;
            }
            return null;
        }
        /// <summary>
        /// Time left until the ongoing tourney's EndDate. It turns negative once that date passes
        /// and stays so until RefreshTourneyIds rolls the tourney over. It is zero when no tourney
        /// is ongoing.
        /// </summary>
        public TimeSpan GetOnGoingTourneyRemainingTime()
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                return LocalTourneyData.GetOnGoingTourney().TourneyInfo.EndDate - UnbiasedTime.Instance.UtcNow();
            }
            return new TimeSpan(0, 0, 0);
        }
        public string GetPlayerId()
        {
            return LocalTourneyData.PlayerId;
        }

        public int GetOngoingTourneyLeagueRank()
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                return LocalTourneyData.GetOnGoingTourney().CurrentLeagueRank;
            }
            return 0;
        }
        /// <summary>
        /// Stores the rank on the ongoing tourney and keeps the smallest rank seen in
        /// BestLeagueRank, where 0 means none yet. Example: starting from 0, a 7 sets best to 7, a
        /// 3 then sets 3, and a later 5 leaves it at 3.
        /// </summary>
        public void SetOngoingTourneyLegueRank(int rank)
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                LocalTourneyData.GetOnGoingTourney().CurrentLeagueRank = rank;
                if (rank < LocalTourneyData.BestLeagueRank || LocalTourneyData.BestLeagueRank == 0)
                {
                    LocalTourneyData.BestLeagueRank = rank;
                }
            }
        }
        public int GetBestLeagueRank()
        {
            if (LocalTourneyData != null)
            {
                return LocalTourneyData.BestLeagueRank;
            }
            return 0;
        }
        /// <summary>
        /// TotalStar is recomputed by PopulateLocalScoreData each time a score is merged.
        /// </summary>
        public int GetOngoingTouneyTotalStar()
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                return LocalTourneyData.GetOnGoingTourney().TotalStar;
            }
            return 0;
        }
        /// <summary>
        /// Missing or unreadable saved data gives a new empty LocalTourneyData, so Initialize never
        /// assigns null from here.
        /// </summary>
        private LocalTourneyData GetFromLocal()
        {
            try
            {

                string data = ObscuredPrefs.GetString(TOURNEY_LOCAL_DATA);
                LocalTourneyData localTourney = WelrinorJsonConvert.Deserialize<LocalTourneyData>(data, null);
                return localTourney != null ? localTourney : new LocalTourneyData();
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error :" + ex);
                return new LocalTourneyData();
            }
        }
        /// <summary>
        /// Sends a signup for the ongoing tourney while its EndDate is still ahead, with the given
        /// skill. Otherwise it refreshes, which can pick a new live tourney that a later call can
        /// sign up for.
        /// </summary>
        public void RegisterForTourney(int skill)
        {
            try
            {
                string playerId = LocalTourneyData.PlayerId;
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null && LocalTourneyData.GetOnGoingTourney().TourneyInfo.EndDate > UnbiasedTime.Instance.UtcNow())
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddTourneySignupDetails(new TourneySignUpDetials(LocalTourneyData.OnGoingTourneyId, playerId, LocalTourneyData.PlayerCountry, new CustomSkill(skill))));
                }
                else
                {
                    RefreshTourneyData();
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns true when a signup would differ from SavedSignUp: nothing is saved, the skill
        /// differs, or a saved player id exists and LocalTourneyData.PlayerId differs from the
        /// argument. Returns false when they match or on an exception.
        /// </summary>
        private bool CheckDittoRegistration(string playerId, string country, int skill)
        {
            try
            {
                if (LocalTourneyData.SavedSignUp != null)
                {
                    if (LocalTourneyData.SavedSignUp.Skill != skill)
                    {
                        return true;
                    }
                    else if (LocalTourneyData.SavedSignUp.PlayerId != null && LocalTourneyData.PlayerId != playerId)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Asks which league the given player was placed in for the ongoing tourney. The reply's
        /// mySignup is applied in UpdateLocalCopy.
        /// </summary>
        public void GetTourneyLeagueFromSignup(string playerId)
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddGetLeague(new TourneyAndPlayer(LocalTourneyData.OnGoingTourneyId, playerId)));
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        public void GetAvailableTourney()
        {
            try
            {
                // Same request as SendActiveTourneyRequest but without the 90-second throttle.
                SendRequest(new TourneyRequest("FrozenPop").AddTourneyInfo(new TourneyInfo(true)));
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Calls the server only when the throttle event is ready. Otherwise it replays the stored
        /// global board of the ongoing tourney with true, and that board can be null if none has
        /// arrived.
        /// </summary>
        public void GetTourneyLeaderboard()
        {
            try
            {
                if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LAST_FETCH_LEADERBOARD, true))
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId)));
                }
                else
                {
                    GlobalLeaderboardRefresh(true, LocalTourneyData.GetOnGoingTourney().GlobalLeaderboard);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Needs a known LeagueId; without one, nothing is sent and no event is raised. When
        /// throttled, it replays the stored league board instead.
        /// </summary>
        public void GetLeagueLeaderboard()
        {
            try
            {
                Tourney Tourney = LocalTourneyData.GetOnGoingTourney();
                if (Tourney != null && Tourney.LeagueId != null)
                {
                    if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LAST_FETCH_LEADERBOARD, true))
                    {
                        SendRequest(new TourneyRequest("FrozenPop").AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.OnGoingTourneyId, Tourney.LeagueId)));
                    }
                    else
                    {
                        if (Tourney.LeagueId != null)
                        {
                            LeagueLeaderboardRefresh(true, Tourney.LeagueLeaderboard);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Country and premium requests skip the throttle event and go out on every call while a
        /// tourney is ongoing.
        /// </summary>
        public void GetCountryLeaderboard()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.PlayerCountry)));
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        public void GetPremiumLeaderboard()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
                {
                    SendRequest(new TourneyRequest("FrozenPop").AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId)));
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the previous tourney's global board, or null. A stale PreviousTourneyId missing
        /// from Tournies makes the indexer throw, which is caught and also gives null.
        /// </summary>
        public List<LeaderboardTuple> GetLastSeasonLeaderboard()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.PreviousTourneyId != null)
                {
                    Tourney Tourney = LocalTourneyData.Tournies[LocalTourneyData.PreviousTourneyId];
                    if (Tourney != null)
                    {
                        return Tourney.GlobalLeaderboard;
                    }
                }
                Debug.Log("last season is null");
                return null;
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Passes the ongoing tourney's id, country and league to the private overload and logs an
        /// error when none is ongoing. The overload reads these values from LocalTourneyData itself
        /// rather than from its parameters.
        /// </summary>
        public void GetAllLeaderboards()
        {
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                GetAllLeaderboards(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.PlayerCountry, LocalTourneyData.GetOnGoingTourney().LeagueId);

            }
            else
            {
                WelrinorLog.Error("GetAllLeaderboards == null ---  ", null);
            }
        }
        private void GetAllLeaderboards(string tourneyId, string country, string leagueId)
        {
            try
            {
                // Fetches when the throttle is ready or the player is not yet on the league board,
                // so a player without a league position fetches on every call. CacheLeaderboards
                // runs before the request, ahead of the reply replacing the current lists, and
                // GetPlayerRankStatus compares current lists against the Cached ones. Without a
                // country, OnTourneyResponse reports false; when throttled, it reports true and
                // nothing is sent.
                if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LAST_FETCH_LEADERBOARD, true) || !IsPlayerInLeague())
                {
                    if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null && LocalTourneyData.PlayerCountry!=null)
                    {
                        LocalTourneyData.GetOnGoingTourney().CacheLeaderboards();
                        TourneyRequest tr = new TourneyRequest("FrozenPop")
                                .AddCountryLeaderboard(new CountryLeaderboard(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.PlayerCountry))
                                .AddToruneyLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId))
                                .AddPremiumLeaderboard(new Leaderboard(LocalTourneyData.OnGoingTourneyId));

                        if (LocalTourneyData.GetOnGoingTourney().LeagueId != null)
                        {
                            tr.AddGetLeagueLeaderboard(new LeagueLeaderboard(LocalTourneyData.OnGoingTourneyId, LocalTourneyData.GetOnGoingTourney().LeagueId));
                        }
                        SendRequest(tr);
                    }
                    else
                    {
                        OnTourneyResponse(false, string.Empty);
                    }
                }
                else
                {
                    OnTourneyResponse(true, string.Empty);
                }
                // Raises the events right away from stored data. When the reply arrives,
                // UpdateLocalCopy raises them again with the new lists.
                RefreshAllLeaderboards();
            }
            catch (Exception ex)
            {
                Debug.LogError("Catched exception :" + ex.Message);
                OnTourneyResponse(false, "leaderboard not available");

            }
        }
        /// <summary>
        /// Score flow, active only when the feature is on. For an unlocked player, the score is
        /// merged locally first. With a league known, every unposted level score stamped inside the
        /// tourney window for the ongoing tourney is batched into one post. With no league, or
        /// while still locked, a signup and a league lookup are retried at most once per distinct
        /// level value.
        /// </summary>
        public void SendScore(string playerId, ScoreFormat currentScore, int currentLevel)
        {
            try
            {
                if (IsTourneyEnable)
                {
                    if (GetIsTourneyUnlocked())
                    {
                        PopulateLocalScoreData(currentScore);
                        // PreviousLevelStarPosted is set when the just-played level is already
                        // recorded under the ongoing tourney. The check runs after the merge
                        // above, so a level new to LocalScoreData also qualifies.
                        if (LocalTourneyData.LocalScoreData.ContainsKey(currentLevel.ToString()) && LocalTourneyData.LocalScoreData[currentLevel.ToString()].TourneyId == LocalTourneyData.OnGoingTourneyId)
                        {
                            GlobalData.PreviousLevelStarPosted = true;
                        }

                        if (IsLeagueIdAvailable())
                        {
                            Tourney Tourney = LocalTourneyData.GetOnGoingTourney();
                            ScoreFormat tempScoreFormat = new ScoreFormat();
                            if (LocalTourneyData.LocalScoreData != null)
                            {
                                foreach (KeyValuePair<string, LocalScore> kvp in LocalTourneyData.LocalScoreData)
                                {
                                    // Both bounds are strict: a score stamped exactly at StartDate
                                    // or EndDate is left out of the batch.
                                    if (kvp.Value.TimeStamp < Tourney.TourneyInfo.EndDate
                                        && kvp.Value.TimeStamp > Tourney.TourneyInfo.StartDate
                                        && !kvp.Value.IsPostSuccess
                                        && kvp.Value.TourneyId == LocalTourneyData.OnGoingTourneyId)
                                    {
                                        tempScoreFormat.AddScore(kvp.Key, kvp.Value.Star);
                                    }
                                }
                            }

                            if (tempScoreFormat.Stars.Count > 0)
                            {
                                // Arguments are evaluated left to right, so TryToGetAvtar runs
                                // while PlayerName may still be empty and rolls an avatar;
                                // TryToGetPlayerName then creates the name. Later posts keep both,
                                // because the avatar is rerolled only while the name is empty.
                                SendRequest(new TourneyRequest("FrozenPop").
                                    AddTourneyScore(new TourneyInstanceForScore(LocalTourneyData.OnGoingTourneyId, Tourney.LeagueId, playerId, IsPremiumUser(), TryToGetCountry(), new PlayerData(TryToGetAvtar(), TryToGetPlayerName()), tempScoreFormat)));

                                Debug.Log("tried score post: :" + WelrinorJsonConvert.Serialize(currentScore, string.Empty));
                            }

                        }
                        else if (LocalTourneyData != null && Mathf.Abs(currentLevel - LocalTourneyData.LastSignupRequestLevel) > 0)
                        {
                            // Example: with LastSignupRequestLevel 12, a currentLevel of 12 gives
                            // 0 and nothing is sent. A currentLevel of 13 gives 1, so a signup
                            // with MaxLevelUnlocked as skill and a league lookup are sent, and 13
                            // is recorded.
                            RegisterForTourney(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked);
                            GetTourneyLeagueFromSignup(WelrinorSingleton<DalmelixLogin>.Instance.CognitoId);
                            LocalTourneyData.LastSignupRequestLevel = currentLevel;
                        }
                    }else if (LocalTourneyData != null && Mathf.Abs(currentLevel - LocalTourneyData.LastSignupRequestLevel) > 0)
                    {
                        RegisterForTourney(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked);
                        GetTourneyLeagueFromSignup(WelrinorSingleton<DalmelixLogin>.Instance.CognitoId);
                        LocalTourneyData.LastSignupRequestLevel = currentLevel;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled error: " + ex.Message);
            }
        }
        /// <summary>
        /// Merges the stars the server accepted, then flags each of those levels as posted. The
        /// merge adds any missing level key, so the ContainsKey check passes for each level in the
        /// reply.
        /// </summary>
        private void UpdateScorePostedTrue(LeaderboardTuple savedScore)
        {
            PopulateLocalScoreData(savedScore.CustomScore);
            foreach (KeyValuePair<string, int> kvp in savedScore.CustomScore.Stars)
            {
                if (LocalTourneyData.LocalScoreData.ContainsKey(kvp.Key))
                {
                    LocalTourneyData.LocalScoreData[kvp.Key].IsPostSuccess = true;
                }
            }
        }
        /// <summary>
        /// Returns true for a level with no local score yet, or one recorded under the ongoing
        /// tourney. Example: with the ongoing id "t2", level 8 recorded under "t1" gives false and
        /// an unplayed level 9 gives true. It returns false when nothing is ongoing or an error
        /// occurs.
        /// </summary>
        public bool IsThisTourneyLevel(int level)
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null && LocalTourneyData.LocalScoreData != null)
                {
                    if (LocalTourneyData.LocalScoreData.ContainsKey(level.ToString()))
                    {
                        if (LocalTourneyData.LocalScoreData[level.ToString()].TourneyId == LocalTourneyData.OnGoingTourneyId)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// For an existing level, a higher star count replaces the stored one, is capped at 3 and
        /// marks the level unposted; a lower or equal count is ignored. Example: stored 1, new 5
        /// becomes 3, unposted; stored 2, new 1 stays 2.
        /// </summary>
        private void PopulateLocalScoreData(ScoreFormat scoreFormat)
        {
            if (LocalTourneyData != null)
            {
                if (LocalTourneyData.LocalScoreData == null)
                {
                    LocalTourneyData.LocalScoreData = new Dictionary<string, LocalScore>();
                }
                foreach (KeyValuePair<string, int> kvp in scoreFormat.Stars)
                {
                    if (LocalTourneyData.LocalScoreData.ContainsKey(kvp.Key))
                    {

                        Debug.Log("old star count " + LocalTourneyData.LocalScoreData[kvp.Key].Star + " ;new star count " + kvp.Value);
                        if (LocalTourneyData.LocalScoreData[kvp.Key].Star < kvp.Value)
                        {

                            LocalTourneyData.LocalScoreData[kvp.Key].Star = kvp.Value;

                            Debug.Log("updated old star count " + LocalTourneyData.LocalScoreData[kvp.Key].Star + " ;new star count " + kvp.Value);

                            if (LocalTourneyData.LocalScoreData[kvp.Key].Star > 3)
                            {
                                LocalTourneyData.LocalScoreData[kvp.Key].Star = 3;
                            }
                            LocalTourneyData.LocalScoreData[kvp.Key].IsPostSuccess = false;

                        }
                    }
                    else
                    {
                        // A new level is tagged with the ongoing tourney and the current time and
                        // starts unposted. SendScore checks that timestamp against the tourney
                        // window.
                        LocalTourneyData.LocalScoreData.Add(kvp.Key, new LocalScore(kvp.Value, LocalTourneyData.OnGoingTourneyId, false, UnbiasedTime.Instance.UtcNow()));
                    }
                }

                // Recounted from all local scores after each merge instead of adjusted by the
                // difference.
                LocalTourneyData.GetOnGoingTourney().TotalStar = GetTotalScore(LocalTourneyData.LocalScoreData);
                Debug.Log("total star count updated " + LocalTourneyData.GetOnGoingTourney().TotalStar);
            }
        }

        /// <summary>
        /// Sums stars only for levels tagged with the ongoing tourney. Example: level "4" with 2
        /// stars and level "5" with 3 stars in the ongoing tourney, plus level "6" with 1 star from
        /// another, give 5.
        /// </summary>
        private int GetTotalScore(Dictionary<string, LocalScore> localScoreData)
        {
            int totalStarCount = 0;
            foreach (KeyValuePair<string, LocalScore> kvp in localScoreData)
            {
                if (kvp.Value.TourneyId == LocalTourneyData.OnGoingTourneyId)
                {
                    totalStarCount += kvp.Value.Star;
                }
            }
            return totalStarCount;
        }
        /// <summary>
        /// Premium means the tracked in-app purchase amount exceeds defaultScale, so with the
        /// default 0 any positive spend counts. Any exception reports false.
        /// </summary>
        private bool IsPremiumUser(int defaultScale = 0)
        {
            try
            {

                return WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > defaultScale;
            }
            catch
            {
                return false;
            }
        }
        public bool CanShowTourneyUI()
        {
            // Both the UI switch and the stored unlock flag have to be true.
            return IsTourneyUIEnable && GetIsTourneyUnlocked();
        }
        /// <summary>
        /// True once a signup reply has given the ongoing tourney a league. SendScore posts scores
        /// only in that case.
        /// </summary>
        public bool IsLeagueIdAvailable()
        {
            if (LocalTourneyData != null)
            {
                if (
                    LocalTourneyData.OnGoingTourneyId != null
                    && LocalTourneyData.GetOnGoingTourney().LeagueId != null
                    )

                    return true;
            }

            return false;
        }
        public Tourney GetPreviousTourney()
        {
            if (LocalTourneyData != null)
            {
                if (
                    LocalTourneyData.PreviousTourneyId != null
                    )
                {
                    return LocalTourneyData.GetPreviousTourney();
                }
            }

            return null;
        }
        public void SetIsTourneyUnlocked()
        {
            // Sets the flag only to true; nothing in this class clears it.
            ObscuredPrefs.SetBool(TOURNEY_UNLOCK_KEY, true);
        }
        public bool GetIsTourneyUnlocked()
        {

            bool isTourneyUnlocked = ObscuredPrefs.GetBool(TOURNEY_UNLOCK_KEY, false);
            return isTourneyUnlocked;
        }
        /// <summary>
        /// The player counts as in a league once their PlayerId appears on the ongoing tourney's
        /// stored league board. GetAllLeaderboards uses this to decide whether to bypass the
        /// throttle.
        /// </summary>
        public bool IsPlayerInLeague()
        {
            try
            {
                if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null
                    && LocalTourneyData.GetOnGoingTourney().LeagueLeaderboard != null
                    && LocalTourneyData.GetOnGoingTourney().LeagueLeaderboard.Exists(x => x.PlayerId == LocalTourneyData.PlayerId))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("Catched exception " + ex.Message);
            }
            return false;
        }
        public bool IsRewardAvailable()
        {
            try
            {
                // A reward is claimable when a previous tourney exists, its reward is not
                // collected, and CheckForReward has marked it checked.
                if (WelrinorSingleton<DalmelixTourneyManager>.HasInstance && LocalTourneyData != null && LocalTourneyData.PreviousTourneyId != null && !LocalTourneyData.GetPreviousTourney().IsRewardCollected && LocalTourneyData.GetPreviousTourney().IsRewardChecked)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message);
            }

            return false;
        }
        /// <summary>
        /// Returns true when scoreFormat differs from SavedScore by level count, a missing level or
        /// a different star value. Example: saved {"3":2} against new {"3":3} gives true. Returns
        /// false when they match, no score is saved, or an exception occurs.
        /// </summary>
        private bool CheckDittoScore(ScoreFormat scoreFormat)
        {
            try
            {
                if (LocalTourneyData.SavedScore != null)
                {
                    if (LocalTourneyData.SavedScore.CustomScore.Stars.Count != scoreFormat.Stars.Count)
                    {
                        return true;
                    }
                    else
                    {
                        foreach (KeyValuePair<string, int> kvp in scoreFormat.Stars)
                        {
                            if (LocalTourneyData.SavedScore.CustomScore.Stars.ContainsKey(kvp.Key))
                            {
                                if (LocalTourneyData.SavedScore.CustomScore.Stars[kvp.Key] != kvp.Value)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled exception: " + ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Returns the locale's country code. Any exception, such as a null locale, gives
        /// "Country", the same fallback OnPlayerIdSync uses.
        /// </summary>
        private string TryToGetCountry()
        {
            try
            {
                return WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode;
            }
            catch
            {
                return "Country";
            }
        }
        public int TryToGetAvtar()
        {
            try
            {
                if (string.IsNullOrEmpty(LocalTourneyData.PlayerName))
                {
                    // The int overload of Random.Range excludes its maximum, so the avatar index
                    // is 0 to 11.
                    LocalTourneyData.PlayerProfileId = UnityEngine.Random.Range(0, 12);
                }
                return LocalTourneyData.PlayerProfileId;
            }
            catch (Exception ex)
            {
                Debug.LogError("Handled exception: " + ex.Message);
                return 0;
            }
        }
        public string TryToGetPlayerName()
        {
            if (LocalTourneyData == null)
            {
                Debug.LogError("LocalTourneyData is null in TryToGetPlayerName ");
                return string.Empty;
            }
            // The random name is created once and kept in the snapshot, and it reaches storage on
            // the next Save.
            if (string.IsNullOrEmpty(LocalTourneyData.PlayerName))
            {
                LocalTourneyData.PlayerName = RandomNameUtil.GetRandomName();
            }
            return LocalTourneyData.PlayerName;
        }
        /// <summary>
        /// Compares the player's position on the chosen board of the ongoing tourney with the
        /// cached copy made before the last fetch. LAST_SEASON, an unknown type and any exception
        /// give UNKNOWN.
        /// </summary>
        public RankStatus GetPlayerRankStatus(string playerId, TourneyType type)
        {
            try
            {
                Tourney Tourney = LocalTourneyData.GetOnGoingTourney();
                switch (type)
                {
                    case TourneyType.LEAGUE:
                        return CalcualteRankStatus(Tourney.LeagueLeaderboard, Tourney.CachedLeagueLeaderboard, playerId);
                    case TourneyType.COUNTRY:
                        return CalcualteRankStatus(Tourney.CountryLeaderboard, Tourney.CachedCountryLeaderboard, playerId);
                    case TourneyType.GLOBAL:
                        return CalcualteRankStatus(Tourney.GlobalLeaderboard, Tourney.CachedGlobalLeaderboard, playerId);
                    case TourneyType.PREMIUM:
                        return CalcualteRankStatus(Tourney.PremiumLeaderboard, Tourney.CachedPremiumLeaderboard, playerId);
                    case TourneyType.LAST_SEASON:
                        return RankStatus.UNKNOWN;
                    default:
                        return RankStatus.UNKNOWN;
                }
            }
            catch
            {
                return RankStatus.UNKNOWN;
            }
        }
        public bool IsLeaderboardEmpty()
        {
            // Returns false once a global board is stored for the ongoing tourney. Otherwise it
            // starts a full fetch and returns true; when nothing is ongoing, that fetch only logs
            // an error.
            if (LocalTourneyData != null && LocalTourneyData.OnGoingTourneyId != null)
            {
                Tourney Tourney = LocalTourneyData.Tournies[LocalTourneyData.OnGoingTourneyId];
                if (Tourney.GlobalLeaderboard != null)
                {
                    return false;
                }

            }
            GetAllLeaderboards();
            return true;
        }
        /// <summary>
        /// Both lists have to be non-empty. For a player who is missing, Find returns null, and
        /// IndexOf on a list without null rows gives -1; adding 1 gives 0, which CompareRank turns
        /// into NO_CHANGE.
        /// </summary>
        private RankStatus CalcualteRankStatus(List<LeaderboardTuple> current, List<LeaderboardTuple> previous, string playerId)
        {
            try
            {
                if (previous != null && current != null && current.Count > 0 && previous.Count > 0)
                {
                    return this.CompareRank(current.IndexOf(current.Find(row => row.PlayerId == playerId)) + 1, previous.IndexOf(previous.Find(row => row.PlayerId == playerId)) + 1);
                }
                return RankStatus.UNKNOWN;
            }
            catch
            {
                return RankStatus.UNKNOWN;
            }
        }
        /// <summary>
        /// A lower number is the better rank. Example: current 4 against previous 7 gives UP, and 9
        /// against 7 gives DOWN. A 0 on either side gives NO_CHANGE.
        /// </summary>
        public RankStatus CompareRank(int current, int previous)
        {
            if (current == 0)
            {
                return RankStatus.NO_CHANGE;
            }
            else if (previous == 0)
            {
                return RankStatus.NO_CHANGE;
            }
            else if (current > previous)
            {
                return RankStatus.DOWN;
            }
            else if (current < previous)
            {
                return RankStatus.UP;
            }
            return RankStatus.NO_CHANGE;
        }

        private void SetNextTourneyStartNotification()
        {
            // Cancels the previously stored notification of this kind first, so at most one is
            // pending. A new one is scheduled only when the settings and notification singletons
            // exist and the user has notifications on. The delay is the number of seconds until
            // the ongoing tourney's EndDate.
            CancelTourneyStartNotification();
            int timerForNextTourney = GetNextTourneyStartNotificationTime(LocalTourneyData.GetOnGoingTourney().TourneyInfo.EndDate);
            if (WelrinorSingleton<WelrinorSetting>.HasInstance && WelrinorSingleton<LocalNotifications>.HasInstance && WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn)
            {
                LocalTourneyData.TourneyStartNotificationId = WelrinorSingleton<LocalNotifications>.Instance.ScheduleTourneyStart(timerForNextTourney);

                Debug.Log("next tourney start notification " + LocalTourneyData.TourneyStartNotificationId + " will appear in :" + timerForNextTourney + " sec");
            }
        }
        private void SetTourneyEndNotification()
        {
            CancelTourneyEndNotification();
            // Uses the same delay as the start notification: seconds from now until the ongoing
            // tourney's EndDate.
            int timerForNextTourney = GetNextTourneyStartNotificationTime(LocalTourneyData.GetOnGoingTourney().TourneyInfo.EndDate);
            if (WelrinorSingleton<WelrinorSetting>.HasInstance && WelrinorSingleton<LocalNotifications>.HasInstance && WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn)
            {
                LocalTourneyData.TourneyEndNotificationId = WelrinorSingleton<LocalNotifications>.Instance.ScheduleTourneyEnd(timerForNextTourney);
                Debug.Log("tourney end notification " + LocalTourneyData.TourneyEndNotificationId + " will appear in :" + timerForNextTourney + " sec");
            }
        }

        private void SetTourneyEndWarningNotification()
        {
            CancelTourneyEndWarningNotification();
            // Scheduled only when the computed delay is positive, so a warning time that has
            // already passed is skipped.
            int timeToTourneyEnd = GetTourneyEndWarningNotificationTime(LocalTourneyData.Tournies[LocalTourneyData.OnGoingTourneyId].TourneyInfo.EndDate);
            if (WelrinorSingleton<WelrinorSetting>.HasInstance && WelrinorSingleton<LocalNotifications>.HasInstance && WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn && timeToTourneyEnd > 0)
            {
                LocalTourneyData.TourneyEndWarningNotificationId = WelrinorSingleton<LocalNotifications>.Instance.ScheduleTourneyEndWarning(timeToTourneyEnd);
                Debug.Log("tourney end warning notification " + LocalTourneyData.TourneyEndWarningNotificationId + "  will appear in :" + timeToTourneyEnd + " sec");

            }
        }
        /// <summary>
        /// Converts a UTC time to local by adding the current gap between the local and UTC clocks.
        /// Example: 18:00 with a +5:30 gap gives 23:30.
        /// </summary>
        private DateTime GetCurrentTimeFromUTC(DateTime utc)
        {
            DateTime current = utc;
            return current.Add(DateTime.Now - DateTime.UtcNow);
        }

        private int GetTourneyEndWarningNotificationTime(DateTime endDate)
        {
            // Example: an EndDate of 18:00 UTC with a +2 hour gap becomes 20:00 local. .Date takes
            // the midnight that starts that day, and subtracting 14 hours gives 10:00 the day
            // before. The result is the seconds from UnbiasedTime.Instance.Now() to that moment.
            DateTime endPlusTimeStamp = GetCurrentTimeFromUTC(endDate).Date.AddHours(-14);
            return (int)(endPlusTimeStamp - UnbiasedTime.Instance.Now()).TotalSeconds;
        }
        private int GetNextTourneyStartNotificationTime(DateTime endDate)
        {
            // Example: an EndDate two hours ahead gives 7200. The int cast drops fractional
            // seconds, and a past EndDate gives a negative value.
            return (int)(endDate - UnbiasedTime.Instance.UtcNow()).TotalSeconds;
        }

        void CancelTourneyEndWarningNotification()
        {
            // An id of 0 means nothing of this kind is scheduled. The stored id is not reset here;
            // the next successful schedule overwrites it.
            if (LocalTourneyData != null && LocalTourneyData.TourneyEndWarningNotificationId != 0 && WelrinorSingleton<WelrinorNotificationController>.HasInstance)
            {
                WelrinorSingleton<WelrinorNotificationController>.Instance.CancelLocalNotification(LocalTourneyData.TourneyEndWarningNotificationId);

            }
        }
        void CancelTourneyStartNotification()
        {
            if (LocalTourneyData != null && LocalTourneyData.TourneyStartNotificationId != 0 && WelrinorSingleton<WelrinorNotificationController>.HasInstance)
            {
                WelrinorSingleton<WelrinorNotificationController>.Instance.CancelLocalNotification(LocalTourneyData.TourneyStartNotificationId);

            }
        }
        void CancelTourneyEndNotification()
        {
            if (LocalTourneyData != null && LocalTourneyData.TourneyEndNotificationId != 0 && WelrinorSingleton<WelrinorNotificationController>.HasInstance)
            {
                WelrinorSingleton<WelrinorNotificationController>.Instance.CancelLocalNotification(LocalTourneyData.TourneyEndNotificationId);

            }
        }
    }
}
