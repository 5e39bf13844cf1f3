/*
 * Request and response shapes for loading and saving scores, serialized through
 * WelrinorJsonConvert with null members left out. Requests take GameId, and for saves also UserId,
 * from the Dalmelix singleton. CleanUp turns empty strings and empty lists into null so that those
 * members are dropped from the JSON. HasAnythingToLoad and HasDataToSave tell a caller whether a
 * request carries anything. Requests serialize compactly and responses serialize indented.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace Welrinor.Dalmelix
{
    public class SocialKey
    {
        public SocialKey() { }
        public SocialKey(string socialId, string gameId)
        {
            SocialId = socialId;
            GameId = gameId;
        }

        public string SocialId { get; set; }
        public string GameId { get; set; }
    }

    public class LoadScoreRequest
    {
        public LoadScoreRequest()
        {
            // FriendUserIds is not set here, so it starts out null as well.
            UserId = null;
            SocialIds = null;
            CrossPromoIds = null;

            GameId = Dalmelix.Instance.GameId;
        }

        public string GameId { get; set; }

        public string UserId { get; set; }

        public List<string> SocialIds { get; set; }
        public List<string> FriendUserIds { get; set; }

        public List<SocialKey> CrossPromoIds { get; set; }

        /// <summary>
        /// Returns true as soon as UserId, SocialIds, CrossPromoIds or FriendUserIds holds data.
        /// GameId alone does not count.
        /// </summary>
        public bool HasAnythingToLoad()
        {
            if (!string.IsNullOrEmpty(UserId)) return true;
            if (SocialIds != null && SocialIds.Count > 0) return true;
            if (CrossPromoIds != null && CrossPromoIds.Count > 0) return true;
            if (FriendUserIds != null && FriendUserIds.Count > 0) return true;
            return false;
        }

        public void CleanUp()
        {
          // FriendUserIds is not checked here, so an empty list in it is still written to the
          // JSON.
          if (string.IsNullOrEmpty(GameId)) GameId = null;
          if (string.IsNullOrEmpty(UserId)) UserId = null;
          if (SocialIds != null && SocialIds.Count == 0) SocialIds = null;
          if (CrossPromoIds != null && CrossPromoIds.Count == 0) CrossPromoIds = null;
        }

        public string ToJson()
        {
          return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Formatting.None);
        }

    }

    public class LoadScoreResponse
    {
        public LoadScoreResponse()
        {
        }

        public List<MogasSocialMap> SocialMaps { get; set; }

        public List<MogasScore> Scores { get; set; }
        public List<MogasUserData> CrossUserData { get; set; }

        public MogasUserData MyUserData { get; set; }

        public string ToJson()
        {
          return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
        }
  }

  public class SaveScoreRequest
  {
    public SaveScoreRequest()
    {
      GameId = Dalmelix.Instance.GameId;
      UserId = Dalmelix.Instance.UserId;
      SocialMaps = null;
      Scores = null;
      MyData = null;
    }

    public string GameId { get; set; }
    public string UserId { get; set; }
    public List<MogasSocialMap> SocialMaps { get; set; }
    public List<MogasScore> Scores { get; set; }
    public MogasUserData MyData { get; set; }

    public bool HasDataToSave()
    {
      // Because && binds tighter than ||, this is true for a non-empty SocialMaps, for a non-empty
      // Scores, or for any non-null MyData.
      return (SocialMaps != null && SocialMaps.Count > 0 ||
              Scores != null && Scores.Count > 0 ||
              MyData != null);
    }

    /// <summary>
    /// MyData is not checked, so it is left out of the JSON only when it is null.
    /// </summary>
    public void CleanUp()
    {
      if (string.IsNullOrEmpty(GameId)) GameId = null;
      if (string.IsNullOrEmpty(UserId)) UserId = null;
      if (SocialMaps != null && SocialMaps.Count == 0) SocialMaps = null;
      if (Scores != null && Scores.Count == 0) Scores = null;
    }

    public string ToJson()
    {
      string output = WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Formatting.None);
      return output;
    }

  }

  public class SaveScoreResponse
  {
     public SaveScoreResponse()
     {
     }

    public List<MogasSocialMap> SocialMaps { get; set; }
    public List<MogasScore> Scores { get; set; }

    /// <summary>
    /// Nullable, so that a missing value stays null and is left out of the JSON.
    /// </summary>
    public bool? MyDataSaved { get; set; }

    public string ToJson()
    {
      return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Formatting.Indented);
    }

  }


}
