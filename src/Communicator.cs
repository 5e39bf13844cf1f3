using UnityEngine;
using Welrinor;
using System.Linq;

#if FACEBOOK
using Facebook.Unity;
#endif

public class Communicator
{
    public class SupportedAspectRatio
    {
        public const float MIN_ASPECT_RATIO = 1.3f;
        public const float MAX_ASPECT_RATIO = 2.2f;
        public const float CANVAS_SCALOR_MIN_AR = 1.3333f;
        public const float CANVAS_SCALOR_MAX_AR = 1.7778f;

    }
    public class GameIcons
    {
        public const string Android = "Assets/GameIcons/gameicon-android.png";
        public const string Underground = "Assets/GameIcons/gameicon-underground.png";

    }
    public class AndroidNotificationIcons
    {
        public const string CURRENCY_ICON = "currency";
        public const string LIFE_ICON = "life";
        public const string SPIN_WHEEL_ICON = "spinwheel";
        public const string PUFFY_ICON = "puffy";

        public const string BOSS_ICON = "boss";
        public const string MINI_BOSS_ICON = "miniboss";
        public const string MINION_ICON = "minion";

        public const string NEVERLAND_TICKET_ICON = "neverlandticket";
        public const string DEFAULT_SMALL_ICON = "notify_icon_small";
        public const string DEFAULT_SOUND = "notif_local";
        public const string DEFAULT_ICON = "gameicon";
        public const string TOURNEY_ICON = "tourneyicon";

    }



    public const string DEFAULT_CHINESE_CODE = "ZH-CN";

    public static string STORE_PAGE
    {
        get
        {
            if (WelrinorLibSetting.IsAmazon())
            {
                return string.Format("amzn://apps/android?p={0}", PACKAGE_NAME_AMAZON);

            }
            else return string.Format("market://details?id={0}", PACKAGE_NAME);

        }
    }

    public const string IOS_APP_ID = "YOUR_IOS_APP_ID";
    public const string MOGAS_IDENTITY = "YOUR_COGNITO_IDENTITY_POOL_ID";
    public const string GAME_NAME = "Frozen Pop";
    public const string WEBSITE_LINK = "frozenpop.calvolin.example";
    public const string SHORT_LINK = "short.example/fp";
    public const string WEBSITE_URI = "http://frozenpop.calvolin.example";
    public const string PACKAGE_NAME = "com.calvolin.FrozenPop";
    public const string PACKAGE_NAME_AMAZON = "com.calvolin.FrozenPop";
    public const string PACKAGE_NAME_UNDERGROUND = "com.calvolin.FrozenPop.underground";

    public const string BUNDLE_ID = "com.calvolin.FrozenPop";
    public const string IOS_URL_SCHEME = "frozenpop";
    public const string LEVEL_CONFIG_FOLDER_PATH = "https://data.calvolin.example/frozenpop/gameconfig/";

    public const string APP_VERSION_CSV_DOWNLOAD_PATH = "https://data.calvolin.example/global/appversion.csv";

    /// <summary>
    /// CROSS PROMO START HERE /////////////////////////////////////
    /// </summary>

    public const string CROSS_PROMO_FOLDER_PATH = "https://data.calvolin.example/frozenpop/crosspromo/";
    const string SHARE_IMAGE_PATH = CROSS_PROMO_FOLDER_PATH + "landscape/";

    const string GAME_LINK = SHORT_LINK;
    public const string MY_GOOGLE_DEV_URL = "market://search?q=pub:CalvoLin";
    public static bool HAS_TWO_AMAZON_APPS = false;
    public static string[] DYNAMIC_LINKS_URL_PREFIXES = new string[0];

    static string[] myShareImagesName = new[]{
        "1.png",
        "2.png",
        "3.png",
        "4.png",
        "5.png",
        "6.png",
        "7.png"

    };


    public static string[] MY_IOS_APPS = new string[]
    {"bubbleshooterwitch",
        "bubblebirdspop",  "gummypop",
        "bubblefarmer",  "frozenpop",
        "spacecatspop",  "beachpop",
        "dreampop",  "witchpop",
        "toyspop",  "gummyland",
        "monsterpop",
        "princesspop",  "slotsbluediamond",
        "princessalice", "penguinpop",
        "fishgames",  "penguingames"};


    public static string PACKAGE
    {
        get
        {
            if (WelrinorLibSetting.IsAmazonUnderground())
            {
                return PACKAGE_NAME_UNDERGROUND;
            }
            if (WelrinorLibSetting.IsAmazon())
            {
                return PACKAGE_NAME_AMAZON;
            }
            return PACKAGE_NAME;
        }
    }

    /// <summary>
    /// CROSS PROMO END HERE /////////////////////////////////////
    /// </summary>

    public static string GetBossNotificationTitle(string BossType)  
    {
        switch (BossType)
        {
            case "BIG_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_TITLE_BOSS_YETI);
            case "MINION_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_MINION);
            case "MINI_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_TITLE_BOSS_WACKY);
        }
        return string.Empty;
    }

    public static string GetBossNotificationMsg(string BossType)
    {
        switch (BossType)
        {
            case "BIG_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_YETI_MSG);
            case "MINION_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_MINION_MSG);
            case "MINI_BOSS":
                return TextStrings.Get(Google2u.Localization.rowIds.ID_NOTIFICATION_MINI_MSG);
        }
        return string.Empty;
    }

    public static string GetNeverLandNotificationTitle()
    {
        return TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_TICKET_READY_TITLE);
    }

    public static string GetNeverLandNotificationMsg()
    {
        return TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_TICKET_MSG);
    }

    public static string GetMyPromoPicPath()
    {
        return SHARE_IMAGE_PATH + myShareImagesName.pickRandom();
    }


    static string[] missYouText;
    static string[] sharingText;
    static string[] rateMeText;
    static string[] inviteFacebook;

    static void CheckLanguage()
    {
        if (lastLanguage != TextStrings.Instance.LanguageCode)
        {
            missYouText = null;
            sharingText = null;
            rateMeText = null;
            inviteFacebook = null;
        }
        lastLanguage = TextStrings.Instance.LanguageCode;
    }

    static string lastLanguage;
    public static string[] GetMissYouNotificationText()
    {
        CheckLanguage();
        if (missYouText == null)
        {
            missYouText = new[] { TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_1), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_2), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_3), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_4), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_5), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_6), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_7), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_8), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_9), TextStrings.Get(Google2u.Localization.rowIds.ID_NOTI_MSG_10) };
        }
        missYouText.Shuffle();
        return missYouText;
    }


    public static string GetSharingTextWithoutLink()
    {
        CheckLanguage();
        if (sharingText == null)
        {
            sharingText = new[] {
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_1, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_2, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_3, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_4, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_5, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_6, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_7, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_8, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_9, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_10, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_11, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_12, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_13, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_14, GAME_NAME),
           TextStrings.GetFmt(Google2u.Localization.rowIds.ID_SHARE_TEXT_15, GAME_NAME)
                 };
        }
        return sharingText.pickRandom();
    }

    public static string GetSharingText()
    {
        return GetSharingTextWithoutLink() + " " + GAME_LINK;
    }

    public static string RateMeDialog()
    {
        CheckLanguage();
        if (rateMeText == null)
        {
            rateMeText = new[] {
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_1),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_2),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_3),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_4),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_5),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_6),
           TextStrings.Get(Google2u.Localization.rowIds.ID_RATE_TEXT_7)
      };
        }

        return rateMeText.pickRandom();
    }

    public static string FbInviteDialog()
    {
        CheckLanguage();
        if (inviteFacebook == null)
        {
            inviteFacebook = new[] {
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_1),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_2),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_3),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_4),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_5),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_6),
           TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIENDS_TEXT_7),
            TextStrings.Get(Google2u.Localization.rowIds.ID_PLAY_FRIENDS),
      };
        }

        return inviteFacebook.pickRandom();

    }
}
