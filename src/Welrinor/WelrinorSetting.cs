/*
 * Keeps the device-side user preferences as one UserSetting object and stores it in PlayerPrefs as
 * a single JSON string. Initialize must run first: it builds an object with default values, then
 * replaces it with the stored copy if one exists, so a fresh install keeps the constructor values.
 * Writing back goes through the singleton base, which calls Save when the app pauses or quits, and
 * this class's override serializes the current object. Callers change fields on userSetting
 * directly and use HasUserSetting to check for data without forcing an instance into existence.
 */
using System;
using UnityEngine;

namespace Welrinor
{
	public class WelrinorSetting : WelrinorSingleton< WelrinorSetting >
	{
		/// <summary>
		/// The PP key.
		/// </summary>
		private const string PP_KEY = "WelrinorSetting";

		/// <summary>
		/// Gets a value indicating whether this instance has user setting.
		/// </summary>
		/// <value><c>true</c> if this instance has user setting; otherwise, <c>false</c>.</value>
		public static bool HasUserSetting
		{
			get
			{
				// HasInstance is tested first so this getter never creates the singleton, and it
				// reads false during quit; userSetting stays null until Initialize has run.
				return HasInstance && Instance.userSetting != null;
			}
		}

		/// <summary>
		/// Gets the user setting.
		/// </summary>
		/// <value>The user setting.</value>
		public UserSetting userSetting
		{
			// Assigned only by Initialize and ReadSetting, so outside code can edit fields but
			// never swap or null the object.
			get; private set;
		}

		//---------------------------------------------------------
		// PUBLIC FUNCTIONS
		//---------------------------------------------------------
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{
			// Defaults are created before reading so that a missing or empty stored string still
			// leaves a usable object.
			userSetting = new UserSetting();
			// NOTE : all non-account specific setting should belong here such as audio, language, animation, or other settings user should be able to set that is not server related.
			ReadSetting();
		}

		/// <summary>
		/// Save this instance.
		/// OVERRIDE
		/// </summary>
		protected override void Save()
		{
			// Base save runs first, then this write; the base routes both pause and quit here.
			base.Save();
			SaveSetting();
		}

		//---------------------------------------------------------
		// PRIVATE FUNCTIONS
		//---------------------------------------------------------
		/// <summary>
		/// Reads the setting.
		/// </summary>
		private void ReadSetting()
		{
			// A missing key yields the empty default, which skips the block and keeps the
			// constructor values.
			string settingStr = PlayerPrefs.GetString(PP_KEY , string.Empty);
			if (!string.IsNullOrEmpty(settingStr))
			{
				// A fresh UserSetting is passed as the fallback, and the null check below still
				// replaces a null result with defaults and logs an error.
				userSetting = WelrinorJsonConvert.Deserialize< UserSetting >(settingStr, new UserSetting());
				if (userSetting == null)
				{
					WelrinorLog.Error("User Setting is null");
					userSetting = new UserSetting();
				}
				WelrinorLog.Dbg("ReadSetting Setting = " + userSetting);
			}
		}

		/// <summary>
		/// Saves the setting.
		/// </summary>
		private void SaveSetting()
		{
			// Null only before Initialize; in that case nothing is written and the stored value
			// stays as it was.
			if (userSetting != null)
			{
				// Overwrites the previous string under the same key on every save.
				PlayerPrefs.SetString(PP_KEY, WelrinorJsonConvert.Serialize(userSetting));
				WelrinorLog.Dbg("Saving Setting = " + userSetting);
			}
		}

		//////////////////////
		/// SETTING CLASS BELOW
		//////////////////////
		public class UserSetting
		{
			public UserSetting()
			{
				// Every flag starts on except recordingOn, and colorBlindMode starts at 0; these
				// are what a player without stored settings gets.
				animationOn = true;
				musicOn = true;
				soundOn = true;
				notificationOn = true;
				lifeNotificationOn = true;
				spinNotificationOn = true;
				bonusLevelNotificationOn = true;
				animalOn = true;
				recordingOn = false;
				rewardedPreRoll = true;
				rewardedPreRoll_preLevelBoost = true;
				rewardedPreRoll_neverlandBoost = true;
				rewardedPreRoll_ingameBooost = true;
				// An int rather than a bool; only the starting value 0 is given here.
				colorBlindMode = 0;
				tapToShoot = true;
			}




			/// <summary>
			/// Gets or sets a value indicating whether to animation on.
			/// </summary>
			/// <value><c>true</c> if animation on; otherwise, <c>false</c>.</value>
			public bool animationOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether music is on.
			/// </summary>
			/// <value><c>true</c> if music on; otherwise, <c>false</c>.</value>
			public bool musicOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether sounds on.
			/// </summary>
			/// <value><c>true</c> if sounds on; otherwise, <c>false</c>.</value>
			public bool soundOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether this instance receive notifications on.
			/// </summary>
			/// <value><c>true</c> if notification on; otherwise, <c>false</c>.</value>
			public bool notificationOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether life notifications on.
			/// </summary>
			/// <value><c>true</c> if life notification on; otherwise, <c>false</c>.</value>
			public bool lifeNotificationOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether spin notifications on.
			/// </summary>
			/// <value><c>true</c> if spin notification on; otherwise, <c>false</c>.</value>
			public bool spinNotificationOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether bonus level notifications on.
			/// </summary>
			/// <value><c>true</c> if bonus level notification on; otherwise, <c>false</c>.</value>
			public bool bonusLevelNotificationOn
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether animals is on.
			/// </summary>
			/// <value><c>true</c> if animal on; otherwise, <c>false</c>.</value>
			public bool animalOn
			{
				get; set;
			}

			public bool recordingOn
			{
				get; set;
			}
			/// <summary>
			/// Gets or sets a value indicating whether rewarded pre roll is on.
			/// </summary>
			/// <value><c>true</c> if rewarded pre roll; otherwise, <c>false</c>.</value>
			public bool rewardedPreRoll
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether rewardedPre rollPreLevelBoost.
			/// </summary>
			/// <value><c>true</c> if rewardedPre rollPreLevelBoost; otherwise, <c>false</c>.</value>
			public bool rewardedPreRoll_preLevelBoost
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether rewardedPre rollNeverlandBoost.
			/// </summary>
			/// <value><c>true</c> if rewardedPre rollNeverlandBoost; otherwise, <c>false</c>.</value>
			public bool rewardedPreRoll_neverlandBoost
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether rewardedPre rollIngameBooost.
			/// </summary>
			/// <value><c>true</c> if rewardedPre rollIngameBooost; otherwise, <c>false</c>.</value>
			public bool rewardedPreRoll_ingameBooost
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets the color blind mode.
			/// </summary>
			/// <value>The color blind mode.</value>
			public int colorBlindMode
			{
				get; set;
			}

			/// <summary>
			/// Gets or sets a value indicating whether taptoshoot
			/// </summary>
			/// <value><c>true</c> if taptoshoot; otherwise, <c>false</c>.</value>
			public bool tapToShoot
			{
				get; set;
			}


			#region Override Object methods

			/// <summary>
			/// Returns a <see cref="System.String"/> that represents the current user setting.
			/// </summary>
			/// <returns>A <see cref="System.String"/> that represents the current user setting.</returns>
			public override string ToString()
			{
				// Used by the debug logs in ReadSetting and SaveSetting.
				return string.Format("[UserSetting: animationOn={0}, musicOn={1}, soundOn={2}, notificationOn={3}, lifeNotificationOn={4}, spinNotificationOn={5}, animalOn={6}, recordingOn={7}, rewardedPreRoll={8}, colorBlindMode={9}, tapToShoot={10}]", animationOn, musicOn, soundOn, notificationOn, lifeNotificationOn, spinNotificationOn, animalOn, recordingOn, rewardedPreRoll, colorBlindMode, tapToShoot);
			}
			#endregion
		}
	}
}
