/*
 * Data models exchanged with the Dalmelix backend: a base with an update timestamp, level scores,
 * social-id mappings and a snapshot of per-user data. BaseModelSingleton adds local persistence.
 * It stores its JSON in ObscuredPrefs under the concrete subclass's type name, so each subclass
 * has exactly one saved slot. Call SaveLocal to write and LoadLocal to read back into an existing
 * instance.
 */
using System;
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor.Dalmelix
{
	public class BaseModel
	{
	    /// <summary>
	    /// Separator placed between the parts of compound keys, as in MogasScore.GetKey.
	    /// </summary>
	    public const string DELIM = "|||||";

	    public BaseModel()
	    {
	    }

	    public DateTime DateUpdated { get; set; }
	}

    public class BaseModelSingleton : BaseModel
    {
        public BaseModelSingleton() : base()
        {

        }

        private string GetKey()
        {
            // GetType returns the runtime type, so a subclass saves under its own class name.
            return GetType().Name;
        }

        public bool HasLocal()
        {
            return ObscuredPrefs.HasKey(GetKey());
        }

        public void DeleteLocal()
        {
            if (HasLocal())
            {
                ObscuredPrefs.DeleteKey(GetKey());
            }
        }

        public bool LoadLocal()
        {
            if (HasLocal())
            {
                // Fills this existing instance from the stored JSON instead of creating a new one.
                // With no key stored, it returns false and leaves the object unchanged.
                WelrinorJsonConvert.PopulateObject(ObscuredPrefs.GetString(GetKey()), this);
                return true;
            }
            return false;
        }

        public void SaveLocal()
        {
            ObscuredPrefs.SetString(GetKey(), Newtonsoft.Json.JsonConvert.SerializeObject(this));
        }
    }

    public class MogasScore : BaseModel
    {
	    public MogasScore()
	    {
	    }

	    public long LevelId { get; set; }
	    public string UserId { get; set; }
	    public long ScoreValue { get; set; }

        public static string GetKey(string gameId, string userId)
        {
            // Example: gameId "game1" and userId "u42" give "game1|||||u42".
            return gameId + DELIM + userId;
        }

        public override string ToString()
        {
            return string.Format("[MogasScore: LevelId={0}, UserId={1}, ScoreValue={2}]", LevelId, UserId, ScoreValue);
        }
    }

    public class MogasSocialMap : BaseModel
    {
	    public MogasSocialMap()
	    {
	    }

	    public string SocialId { get; set; }
	    public string UserId { get; set; }
	    public string Name { get; set; }
	    public string PhotoUrl { get; set; }
        public string Email { get; set; }

        public bool IsSame(MogasSocialMap map)
        {
            // A null argument counts as different. Otherwise all five string fields must match
            // exactly.
            if (map == null && this != null) return false;
            return SocialId == map.SocialId && UserId == map.UserId && Name == map.Name && Email == map.Email && PhotoUrl == map.PhotoUrl;
        }

        public override string ToString()
        {
            return string.Format("[MogasSocialMap: SocialId={0}, UserId={1}, Name={2}, PhotoUrl={3}, Email={4}]", SocialId, UserId, Name, PhotoUrl, Email);
        }
    }

    public class MogasUserData : BaseModel
    {
	    public MogasUserData()
	    {
	    }

	    public string GameId { get; set; }
	    public string UserId { get; set; }
	    public string AdvId { get; set; }

        public int MaxLevel { get; set; }
        public bool IsLevelupTutorialComplete { get; set; }

	    public LocalAnalytics.Data LocalAnalyticsData { get; set; }
	    public GameStoreData GameStoreData { get; set; }

	    public void Initialize()
	    {
		    GameId = WelrinorSingleton<Dalmelix>.Instance.GameId;
		    UserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
		    AdvId = WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId;

		    // Falls back to false when no UnlockManager exists.
		    IsLevelupTutorialComplete = WelrinorSingleton<UnlockManager>.HasInstance ? WelrinorSingleton<UnlockManager>.Instance.GetLevelUpStatus() : false;
		    MaxLevel = WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.GetMaxLevel();

		    if (LocalAnalytics.HasData)
		    {
			    LocalAnalyticsData = WelrinorSingleton<LocalAnalytics>.Instance.LocalData;
			    // The int cast drops any fractional part of the play minutes, so 12.7 becomes 12.
			    LocalAnalyticsData.TotalPlayTimeMin = (int)LocalAnalyticsData.TotalPlayTimeMin;
            }

		    GameStoreData = new GameStoreData();
		    GameStoreData.Initialize();
	    }

        public bool IsDitto(MogasUserData data)
        {
            // Equality is by serialized JSON, so every serialized property, DateUpdated included,
            // must match.
            return WelrinorJsonConvert.Serialize(this).Equals(WelrinorJsonConvert.Serialize(data));
        }

        public string ToJson()
        {
            // Omits null-valued properties and writes the JSON without indentation.
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.None);
        }
    }
}
