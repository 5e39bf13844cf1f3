/*
 * Batches requests for the player's own data, friends' scores, social-id mappings and cross-promo
 * user data into single LoadScore cloud calls. Callers append ids to the pending queues and call
 * Enqueue, which sets nextHit. Update starts LoadNow when authentication is connected, a fetch is
 * pending, none is in flight and nextHit has passed. LoadNow keeps only ids whose event-manager
 * keys are ready. ScoresLoadedFromCloud re-registers each returned item's key with a 3-hour value,
 * then hands the data to the Dalmelix managers. isFetching keeps at most one call in flight.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Welrinor.Dalmelix
{
    public class MogasScoreLoader : MonoBehaviour
    {
        private const string EVENT_LOAD_MY_DATA = "MogasScoreLoader.EVENT_LOAD_MY_DATA";
        private const string EVENT_LOAD_FRIEND_SCORE = "MogasScoreLoader.EVENT_LOAD_FRIEND_SCORE";
        private const string EVENT_LOAD_CROSS_PROMO = "MogasScoreLoader.EVENT_LOAD_CROSS_PROMO";

        /// <summary>
        /// Hour values passed to ResetRegisterEventHours when each kind of data comes back.
        /// </summary>
        private const float LOAD_MY_SCORE_HOURS = 3;
        private const float LOAD_FRIEND_SCORE_HOURS = 3;
        private const float LOAD_CROSS_PROMO_HOURS = 3;

        /// <summary>
        /// isFetching covers the cloud call from LoadNow until its callback. isFetchPending records
        /// that Enqueue ran, including during an in-flight fetch, so another load follows.
        /// </summary>
        private bool isFetching = false;
        private bool isFetchPending = false;

        private List<string> pendingSocialQueue = new List<string>();
        private List<string> pendingFriendUserIdsQueue = new List<string>();
        private List<SocialKey> pendingCrossQueue = new List<SocialKey>();

        /// <summary>
        /// Realtime seconds after which a pending fetch may start; Infinity until the first
        /// Enqueue.
        /// </summary>
        private float nextHit = Mathf.Infinity;

        /// <summary>
        /// Calls NowEvent on all three keys but schedules nothing; the next Enqueue triggers the
        /// load.
        /// </summary>
        public void IdentityChanged()
        {
            WelrinorSingleton<WelrinorEventManager>.Instance.NowEvent(EVENT_LOAD_MY_DATA);
            WelrinorSingleton<WelrinorEventManager>.Instance.NowEvent(EVENT_LOAD_FRIEND_SCORE);
            WelrinorSingleton<WelrinorEventManager>.Instance.NowEvent(EVENT_LOAD_CROSS_PROMO);
        }

		public void Refresh() {
			Enqueue (2);
		}

        public void LoadSocialIds(List<string> socialIds)
        {
            pendingSocialQueue.AddRange(socialIds);
            Enqueue(5);
        }

        public void LoadFriendScores(List<string> friendUserIds)
        {
            pendingFriendUserIdsQueue.AddRange(friendUserIds);
            Enqueue(5);
        }

        /// <summary>
        /// With loadNow, the cross-promo key gets NowEvent and the load is scheduled 1s out;
        /// otherwise it waits 15s.
        /// </summary>
        public void LoadCrossUserData(List<SocialKey> socialIds, bool loadNow = false)
        {
            pendingCrossQueue.AddRange(socialIds);
            if (loadNow)
            {
                WelrinorSingleton<WelrinorEventManager>.Instance.NowEvent(EVENT_LOAD_CROSS_PROMO);
                Enqueue(1);
            }
            else
            {
                Enqueue(15);
            }
        }

        private void Enqueue(float delay)
        {
            // Example: at time 100 with nextHit Infinity, Enqueue(5) sets max(101, min(Inf, 105))
            // = 105. A later Enqueue(2) at 102 sets max(103, min(105, 104)) = 104. A shorter delay
            // pulls the fetch earlier, but never closer than 1s from now.
            float at = Time.realtimeSinceStartup + delay;

            if (nextHit < Time.realtimeSinceStartup)
            {
                // A nextHit already in the past comes from an earlier fetch, so it is replaced
                // with the new time outright.
                nextHit = at;
            }
            else
            {
                nextHit = System.Math.Max(Time.realtimeSinceStartup + 1, System.Math.Min(nextHit, at));
            }

            isFetchPending = true;
        }

        void Update()
        {
            // While not connected, the pending flag and queues stay as they are until connection.
            if (WelrinorSingleton<Dalmelix>.Instance.IsAuthConnected)
            {
                if (isFetchPending && !isFetching && Time.realtimeSinceStartup > nextHit)
                {
                    LoadNow();
                }
            }
        }

        private bool Contains(List<SocialKey> socialKeys, SocialKey id)
        {
            foreach (var socialKey in socialKeys)
            {
                if (socialKey.GameId == id.GameId && socialKey.SocialId == id.SocialId)
                {
                    return true;
                }
            }
            return false;
        }

        private void LoadNow()
        {
            isFetchPending = false;
            isFetching = true;

            var request = new LoadScoreRequest();

            // UserId is set only while the own-data key is ready, which asks the server for this
            // user's data.
            if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LOAD_MY_DATA, true))
            {
                request.UserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
            }

            // If the cross-promo key is not ready, this queue is kept for a later fetch.
            if (pendingCrossQueue != null && pendingCrossQueue.Count > 0
                && WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LOAD_CROSS_PROMO, true))
            {
                request.CrossPromoIds = new List<SocialKey>();
                foreach (var q in pendingCrossQueue)
                {
                    if (!Contains(request.CrossPromoIds, q))
                    {
                        request.CrossPromoIds.Add(q);
                    }
                }
                pendingCrossQueue.Clear();
            }

            // The queue is cleared even for ids whose friend key was not ready, so those ids are
            // dropped from this batch.
            if (pendingSocialQueue != null && pendingSocialQueue.Count > 0)
            {
                request.SocialIds = new List<string>();
                foreach (var q in pendingSocialQueue)
                {
                    if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(GetFriendEventKey(q), true) && !request.SocialIds.Contains(q))
                    {
                        request.SocialIds.Add(q);
                    }
                    
                }
                pendingSocialQueue.Clear();
            }

            if (pendingFriendUserIdsQueue != null && pendingFriendUserIdsQueue.Count > 0)
            {
                request.FriendUserIds = new List<string>();
                foreach (var q in pendingFriendUserIdsQueue)
                {
                    if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(GetFriendEventKey(q), true) && !request.FriendUserIds.Contains(q))
                    {
                        request.FriendUserIds.Add(q);
                    }
                }
                pendingFriendUserIdsQueue.Clear();
            }

            request.CleanUp();

            // Nothing survived the filters, so the flag is released without calling the cloud.
            if (!request.HasAnythingToLoad())
            {
                isFetching = false;
                return;
            }

            // The callback releases isFetching on success and failure alike. A failed call does
            // not put the ids back in the queues.
            WelrinorSingleton<DalmelixCloud>.Instance.InvokeCloud("LoadScore", request.ToJson(), (succes, result) =>
            {
                if (succes)
                {
                    ScoresLoadedFromCloud(WelrinorJsonConvert.Deserialize<LoadScoreResponse>(result));
                }
                isFetching = false;
            });
        }

        private void ScoresLoadedFromCloud(LoadScoreResponse cloudScores)
        {
            WelrinorLog.Warn("ScoresLoadedFromCloud");

            if (cloudScores.Scores != null)
            {
                // Ensures each friend's key is re-registered once, even when several scores share
                // a user id.
                var set = new HashSet<string>();
                foreach (var score in cloudScores.Scores)
                {
                    if (score.UserId == WelrinorSingleton<Dalmelix>.Instance.UserId) // myself, reset
                    {
                        WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_LOAD_MY_DATA, LOAD_MY_SCORE_HOURS);
                        continue;
                    }
                    else if (!set.Contains(score.UserId))
                    {
                        set.Add(score.UserId);
                        WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(GetFriendEventKey(score.UserId), LOAD_FRIEND_SCORE_HOURS);
                    }
                }
                // The full score list, own scores included, goes to the score manager.
                WelrinorSingleton<Dalmelix>.Instance.ScoreManager.ScoreListLoaded(cloudScores.Scores);
            }

            if (cloudScores.SocialMaps != null)
            {
                foreach (var social in cloudScores.SocialMaps)
                {
                    WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(GetFriendEventKey(social.SocialId), LOAD_FRIEND_SCORE_HOURS);
                }
                WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.SocialMapsLoaded(cloudScores.SocialMaps);
            }

            if (cloudScores.CrossUserData != null)
            {
                WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_LOAD_CROSS_PROMO, LOAD_CROSS_PROMO_HOURS);
                WelrinorSingleton<Dalmelix>.Instance.UserDataManager.LoadedCrossDataFromCloud(cloudScores.CrossUserData);
            }

            // Own user data is passed on without re-registering the own-data key; only own scores
            // do that.
            if (cloudScores.MyUserData != null)
            {
                WelrinorSingleton<Dalmelix>.Instance.UserDataManager.LoadedMyDataFromCloud(cloudScores.MyUserData);
            }

            // Raised after every successful response, even one in which every field is null.
            Dalmelix.OnDataLoaded();
        }

        private string GetFriendEventKey(string id)
        {
            // Example: id "u42" gives "MogasScoreLoader.EVENT_LOAD_FRIEND_SCOREu42". Social ids
            // and user ids share this prefix.
            return EVENT_LOAD_FRIEND_SCORE + id;
        }
    }
}
