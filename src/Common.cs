/*
 * Holds the game's shared constants in one static class: enums for screens, sounds and items,
 * board sizes and animation times, score thresholds, durations in ticks and milliseconds,
 * PlayerPrefs keys, analytics event names, service ids and notification text. Only the two
 * cross-ads file paths are computed, and they are computed on each read from
 * Application.persistentDataPath.
 */
using UnityEngine;

/// <summary>
/// The game's constants: screen, sound and item types, PlayerPrefs keys, analytics event names, the
/// scoring and timing numbers, and the service ids and addresses.
/// </summary>
public static class Common
{
    /// <summary>
    /// Nine screens numbered by declaration order, SPLASH as 0 and REVIEW as 8, so inserting a
    /// value shifts the numbers of those after it.
    /// </summary>
    public enum SCREEN_TYPE
    {
        SPLASH,
        MAIN_MENU,
        GAME_PLAY,
        PAUSE,
        CONTINUE,
        GAME_OVER,
        SLICE,
        GIFT,
        REVIEW,
    }

    /// <summary>
    /// Sound ids follow declaration order with TOUCH as 0; inserting a value shifts the numbers
    /// after it in the same way.
    /// </summary>
    public enum SOUND_ITEM
    {
        TOUCH,
        SLICE_ANI_APEAR,
        STAR_ANI_APEAR,
        PAUSE,
        REVIEW,
        MERGE_SUCCESS,
        MERGE_FAIL,
        SINGLE_BLAST,
        COMBO_BLAST,
        CLEAR_BLAST,
        ROTATE_GUIDE,
        ROTATE_ACTIVE,
        ROTATE,
        MORE_ROTATE,
        NO_MORE_ROTATE,
        PLAY_GIFT_READY,
        NO_MORE_MOVE,
        NEW_BEST_GAME_PLAY,
        WATCH_VIDEO_TIK_TOK,
        WATCH_VIDEO_TIME_OUT,
        GAME_OVER,
        SCORE_SLIDING,
        NEW_BEST_GAME_OVER,
        GIFT_OPEN,
        SLICE_SELECT,
        SLICE_SELECT_LOCK,
        SLICE_USE,
    }

    public enum GAME_STATE
    {
    }

    public enum ITEM_TYPE
    {
        REMOVE_ADS,
    }

    #region BOARD
    // One bit a slice: a base holds 6, so 63 is a full base.
    public const int FULL_SLICES_SIZE = 6;
    public const int MAX_SLICES_SPAWN_SIZE = 3;
    public const int SLICE_IMAGE_NUMBER = 20;
    public const float SCREEN_WIDTH_IN_WORLD = 11f;

    public const float SLICE_IN_SPAWN_SCALE = 1f;
    public const float SLICE_IN_BASE_SCALE = 0.8f;
    public const float SLICE_IN_NEXT_SCALE = 0.5f;
    /// <summary>
    /// Durations in seconds: slice moves, slice rotations and the base ring scale take 0.15 s each,
    /// text changes 0.3 s.
    /// </summary>
    public const float SLICE_MOVE_TIME = 0.15f;
    public const float SLICE_ROTATE_TIME = 0.15f;
    public const float BASE_RING_SCALE_TIME = 0.15f;
    public const float TEXT_CHANGE_TIME = 0.3f;
    #endregion

    #region SCORE
    public const int BASE_CLEAR_SCORE = 10;
    public const int ALL_CLEAR_SCORE = 50;
    public const int BASE_DONE_FOR_ROTATE = 5;
    public const int SCORE_FOR_VIDEO_ROTATE = 100;
    public const int SCORE_FOR_VIDEO_CLEAR = 50;
    public const int SCORE_BASE_TO_GIFT = 300;
    public const int SCORE_STEP_FOR_GIFT = 100;

    /// <summary>
    /// Score thresholds in rising order: 100, 300, 600 and 1000.
    /// </summary>
    public const int PHASE3_POINT = 100;
    public const int PHASE4_POINT = 300;
    public const int PHASE5_POINT = 600;
    public const int PHASE6_POINT = 1000;
    #endregion

    #region TIME
    /// <summary>
    /// At 10,000,000 ticks per second, four hours is 144,000,000,000 ticks; the L suffix makes the
    /// product long, since it exceeds int's range of about 2.1 billion.
    /// </summary>
    public const long FOUR_HOURS_TICKS = 4L * 60 * 60 * 10000000;
    /// <summary>
    /// Four hours is 14,400,000 ms; the day constants below come to 86,400,000, 172,800,000 and
    /// 259,200,000 ms, and multiplying the long ONE_DAY_MILISECOND keeps those products long.
    /// </summary>
    public const long FOUR_HOURS_MILISECOND = 4L * 60 * 60 * 1000;
    public const long ONE_DAY_MILISECOND = 24L * 60 * 60 * 1000;
    public const long TWO_DAY_MILISECOND = 2 * ONE_DAY_MILISECOND;
    public const long THREE_DAY_MILISECOND = 3 * ONE_DAY_MILISECOND;
    #endregion

    #region PREFS
    /// <summary>
    /// Each value is the key text stored in PlayerPrefs: changing one leaves data saved under the
    /// old key unread, while renaming only the constant changes nothing stored. PREF_IS_FIST_TIME's
    /// value is "IS_FIRST_TIME".
    /// </summary>
    public const string PREF_IS_REMOVE_ADS = "IS_REMOVE_ADS";
    public const string PREF_IS_REVIEWED = "IS_REVIEWED";
    public const string PREF_IS_PLAYING = "IS_PLAYING";
    public const string PREF_IS_FIST_TIME = "IS_FIRST_TIME";
    public const string PREF_IS_USED_VIDEO_KEY = "IS_USED_VIDEO";
    public const string PREF_CUR_BEST_SCORE_KEY = "CUR_BEST_SCORE";
    public const string PREF_CUR_SCORE_KEY = "CUR_SCORE";
    public const string PREF_BASE_LIST_SAVE_KEY = "BASE_LIST";
    public const string PREF_SPAWN_LIST_SAVE_KEY = "SPAWN_LIST";
    public const string PREF_CUR_ROTATION_KEY = "CUR_ROTATION";
    public const string PREF_CUR_NEW_ROTATION_KEY = "CUR_NEW_ROTATION";
    public const string PREF_GIFT_PLAY_STATE = "GIFT_PLAY_STATE";
    public const string PREF_NEXT_TIME_CLAIM = "NEXT_TIME_CLAIM";
    public const string PREF_CUR_SLICE_ID = "CUR_SLICE_ID";
    public const string PREF_LAST_SLICE_ID = "LAST_SLICE_ID";
    public const string PREF_CROSS_ADS_VER = "CROSS_ADS_VER";
    public const string PREF_CROSS_ADS_URL = "CROSS_ADS_URL";
    #endregion

    #region FIREBASE_LOG
    /// <summary>
    /// FirebaseManager passes these names through as they stand, so the value, not the constant's
    /// name, is what gets logged; FIREBASE_LOG_CLICK_GALLERY_GIFT, for example, sends
    /// "click_gallery".
    /// </summary>
    public const string FIREBASE_LOG_CLICK_PLAY = "click_play";
    public const string FIREBASE_LOG_CLICK_PAUSE = "click_pause";
    public const string FIREBASE_LOG_CLICK_RESUME = "click_resume";
    public const string FIREBASE_LOG_CLICK_RESTART = "click_restart";
    public const string FIREBASE_LOG_CLICK_HOME = "click_home";
    public const string FIREBASE_LOG_CLICK_SHARE = "click_share";
    public const string FIREBASE_LOG_CLICK_REVIEW = "click_review";
    public const string FIREBASE_LOG_CLICK_CLOSE_REVIEW = "click_close_review";
    public const string FIREBASE_LOG_CLICK_MUSIC_ON = "click_music_on";
    public const string FIREBASE_LOG_CLICK_MUSIC_OFF = "click_music_off";
    public const string FIREBASE_LOG_CLICK_LEADER_BOARD = "click_leader_board";
    public const string FIREBASE_LOG_CLICK_PLAY_STORE = "click_play_store";
    public const string FIREBASE_LOG_CLICK_FAN_PAGE = "click_fan_page";
    public const string FIREBASE_LOG_CLICK_GALLERY_GIFT = "click_gallery";
    public const string FIREBASE_LOG_CLICK_REMOVE_ADS = "click_remove_ads";
    public const string FIREBASE_LOG_CLICK_REFUND = "click_refund";
    public const string FIREBASE_LOG_BUY_REMOVE_ADS_DONE = "buy_remove_ads_done";
    public const string FIREBASE_LOG_CLICK_CROSS_ADS = "click_cross_ads";
    public const string FIREBASE_LOG_CLOSE_CROSS_ADS = "close_cross_ads";
    public const string FIREBASE_LOG_CLICK_CLAIM_HOURS_GIFT = "click_claim_hours_gift";
    public const string FIREBASE_LOG_CLICK_CLAIM_PLAY_GIFT = "click_claim_play_gift";
    public const string FIREBASE_LOG_USE_ROTATE = "use_rotate";
    public const string FIREBASE_LOG_WATCH_ROTATE_VIDEO = "watch_rotate_video";
    public const string FIREBASE_LOG_GET_ROTATE_VIDEO = "get_rotate_video";
    public const string FIREBASE_LOG_USE_SLICE = "use_slice_";
    public const string FIREBASE_LOG_START_PHASE2 = "start_phase2";
    public const string FIREBASE_LOG_START_PHASE3 = "start_phase3";
    public const string FIREBASE_LOG_START_PHASE4 = "start_phase4";
    public const string FIREBASE_LOG_START_PHASE5 = "start_phase5";
    public const string FIREBASE_LOG_START_PHASE6 = "start_phase6";
    #endregion

    #region SERVICES
    /// <summary>
    /// Ad unit ids, the in-app product id and the store page address used by the services.
    /// </summary>
    public const string ADMOD_APP_ID = "YOUR_ADMOB_APP_ID";
    public const string ADMOD_BANNER_ID = "YOUR_ADMOB_BANNER_ID";
    public const string ADMOD_INTERSTITIAL = "YOUR_ADMOB_INTERSTITIAL_ID";
    public const string ADMOD_VIDEO_ID = "YOUR_ADMOB_VIDEO_ID";
    public const string PRODUCT_NOADS = "remove_ads";
    public const string GAME_PLAY_STORE_URL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID";

    public const string NOTI_TITLE = "Slices are waiting";
    public const string NOTI_CONTENT = "Come back and merge some slices";
    public const string NOTI_PM = "Reminder";

    // The cross-promotion info file: version, image URL and store URL, one a line.
    public const string CROSS_ADS_INFO_URL = "http://crossads.example/info.txt";
    /// <summary>
    /// Built on every read, so it follows Application.persistentDataPath; the info file and the
    /// image share that folder.
    /// </summary>
    public static string CROSS_ADS_FILE
    {
        get { return Application.persistentDataPath + "/cross_ads.txt"; }
    }
    public static string CROSS_ADS_IMG_FILE
    {
        get { return Application.persistentDataPath + "/cross_ads.png"; }
    }
    #endregion
}
