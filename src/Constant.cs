/*
 * Holds the game's shared constants: scene names, PlayerPrefs key strings and key builders, and
 * default values. It also has static helpers for scene changes, a demo-mode check and events that
 * are sent once. The scene helpers save the previous and pending scene names in static fields
 * before loading, so a later scene can read them back through the properties. Most Check methods
 * read a PlayerPrefs flag that defaults to 1, set it to -1 and send a PlatformUtil.OnEvent; some
 * use the reverse convention, a default of -1 that is then set to 1. Click methods stamp timeBegin
 * and the matching Into methods read it through GetLoadTime, so each Click call must come before
 * its Into call.
 */
using System;
using UnityEngine;

/// <summary>
/// Only static members; the mutable static fields below are shared by every caller and keep their
/// values across scene loads for the life of the process.
/// </summary>
public static class Constant
{
    #region 场景名

    /// <summary>
    /// These strings are passed straight to Application.LoadLevel, so each must match a scene name
    /// in the build exactly, including case.
    /// </summary>
    public const string SCENE_NAME_MAIN        = "MainScene";        // 主场景
    public const string SCENE_NAME_LOADING     = "LoadingScene";     // 载入场景
    public const string SCENE_NAME_SETTING     = "SettingScene";     // 设置场景
    public const string SCENE_NAME_CAR_SELECT  = "CarSelScene";      // 选车场景
    public const string SCENE_NAME_MAP_SELECT  = "MapSelScene";      // 选图场景
    public const string SCENE_NAME_RACE        = "RaceScene";        // 游戏场景

    #endregion

    #region 标签名

    /* 对象标签名 */
    public const string TAG_OBJ_PAY                         = "ObjPay";     // 支付类型的对象标签名

    #endregion

    #region 用户选择保存键

    /// <summary>
    /// The literal text of each key is where the value lives in PlayerPrefs; changing a string
    /// leaves existing saved data under the old key, where nothing reads it.
    /// </summary>
    public const string KEY_CONTROL_WAY                     = "control_way";
    public const string KEY_MUSIC_SWITCH                    = "music_switch";
    public const string KEY_SOUND_SWITCH                    = "sound_switch";
    public const string KEY_VIEW_WAY                        = "view_way";

    public const string KEY_RENDERQUALITY                   = "quality_switch"; 

    #endregion

    #region 游戏设置保存键

    /// <summary>
    /// Progress keys; none of them is read within this class.
    /// </summary>
    public const string KEY_INDEX_CAR                       = "car_index";
    public const string KEY_COIN_COUNT                      = "coin_count";
    public const string KEY_HERO_NAME                       = "hero_name";
    /// <summary>
    /// CheckFirstPersonalChange reads this key with VAL_HERO_ICON_DEFAULT as the fallback and
    /// KEY_HERO_NAME with VAL_HERO_NAME_DEFAULT.
    /// </summary>
    public const string KEY_HERO_ICON                       = "hero_icon";

    public const string KEY_PASS_LEVEL_COUNT                     = "pass_level_count";
    public const string KEY_PASS_LEVEL4QUICK_COUNT               = "pass_level4quick_count";

    #endregion

    #region 其他保存键

    public const string KEY_IS_DEAD                               = "is_dead";

    /// <summary>
    /// Each first-time flag below that is paired with a Check method starts as missing, which
    /// GetInt(…, 1) reads as 1 ("not yet sent"); after its event is sent it is stored as -1.
    /// </summary>
    public const string KEY_IS_FIRST                              = "is_first";
    public const string KEY_IS_FIRST_LAUNCH                       = "is_first_launch";
    public const string KEY_IS_FIRST_MAIN_VIEW                    = "is_first_main_view";
    public const string KEY_IS_FIRST_ABOUT_VIEW                   = "is_first_about_view";
    public const string KEY_IS_FIRST_HELP_VIEW                    = "is_first_help_view";
    public const string KEY_IS_FIRST_EXIT_VIEW                    = "is_first_exit_view";
    public const string KEY_IS_FIRST_SETTING_VIEW                 = "is_first_setting_view";
    public const string KEY_IS_FIRST_CLICK_LEVEL                  = "is_first_click_level";
    public const string KEY_IS_FIRST_INTO_LEVEL                   = "is_first_into_level";
    public const string KEY_IS_FIRST_CLICK_CAR                    = "is_first_click_car";
    public const string KEY_IS_FIRST_INTO_CAR                     = "is_first_into_car";
    public const string KEY_IS_FIRST_GARAGE_VIEW                  = "is_first_garage_view";
    public const string KEY_IS_FIRST_PERSONAL_VIEW                = "is_first_personal_view";
    /// <summary>
    /// Unlike the flags above, the change-head and change-name flags are read with a default of -1
    /// and set to 1 once reported, so the test is "&lt; 0" rather than "&gt; 0".
    /// </summary>
    public const string KEY_IS_FIRST_CHANGE_HEAD                  = "is_first_change_head";
    public const string KEY_IS_FIRST_CHANGE_NAME                  = "is_first_change_name"; 
    public const string KEY_IS_FIRST_STORE_VIEW                   = "is_first_store_view";
    public const string KEY_IS_FIRST_COIN_BUY                     = "is_first_coin_buy";
    public const string KEY_IS_FIRST_CLICK_CAR_UP                 = "is_first_click_car_up";
    public const string KEY_IS_FIRST_INTO_CAR_UP                  = "is_first_into_car_up";
    public const string KEY_IS_FIRST_CLICK_START                  = "is_first_click_start";
    public const string KEY_IS_FIRST_INTO_RACE_BY_CAREER          = "is_first_into_race_by_career";
    public const string KEY_IS_FIRST_INTO_RACE_BY_QUICK           = "is_first_into_race_by_quick";
    public const string KEY_IS_FIRST_INTO_RACE_BEFORE_ANIMATION   = "is_first_into_race_before_animation";
    public const string KEY_IS_FIRST_INTO_RACE_AFTER_ANIMATION    = "is_first_into_race_after_animation";
    public const string KEY_IS_FIRST_INTO_GUIDE                   = "is_first_into_guide";
    public const string KEY_IS_FIRST_CLICK_GUIDE                  = "is_first_click_guide";
    public const string KEY_IS_FIRST_END_GUIDE                    = "is_first_end_guide";
    public const string KEY_IS_FIRST_USE_N2O                      = "is_first_use_n2o";
    public const string KEY_IS_FIRST_END_RACE                     = "is_first_end_race";
    /// <summary>
    /// Both all-pass flags use the -1 default / 1 when done convention; each CheckFirstPassRace…All
    /// method reads the other flag with "&gt; 0" to see whether that mode is already complete.
    /// </summary>
    public const string KEY_IS_FIRST_ALL_CAREER_LEVEL_PASS        = "is_first_all_career_level_pass";
    public const string KEY_IS_FIRST_ALL_QUICK_LEVEL_PASS         = "is_first_all_quick_level_pass";

    public const string KEY_NORMAL_QUIT                           = "normal_quit";
    public const string KEY_IS_NAME_CHANGED                       = "name_changed";
    public const string KEY_IS_HEAD_CHANGED                       = "head_changed";

    public const string KEY_GUIDE_FINISHED                        = "guide_finished";
    public const string KEY_GUIDE_FINISHED4KEY                    = "guide_finished4key";
    public const string KEY_GUIDE_FINISHED4GRAVITY                = "guide_finished4gravity";

    public const string KEY_PHONE_MODEL                           = "phone_model";

    public const string KEY_IS_REGISTERED                         = "is_registered";

    public const string KEY_IS_EXPERIENCED                        = "is_experienced";

    public const string KEY_SIGNIN_DATE_TIME                      = "signin_date_time";
    public const string KEY_SIGNIN_COUNT                          = "signin_count";
    public const string KEY_SIGNIN_COUNT_CONTINUE                 = "signin_count_continue";

    public const string KEY_TOTAL_PAY_MONEY                       = "total_pay_money";

    public const string KEY_MAX_LEVEL_START                       = "max_level_start";

    public const string KEY_IS_FIRST_COLOR                        = "is_first_color";

    public const string KEY_CHANNEL_ID_MM                         = "channel_id_mm";

    public const string KEY_COMMENT_TIME                          = "comment_time";
    public const string KEY_COMMENT_STATUS                        = "comment_status";
    /// <summary>
    /// The stored key is this exact literal, including its trailing space, so reads and writes must
    /// go through this constant rather than a retyped string.
    /// </summary>
    public const string KEY_QUALITY_SUGGEST_COUNT                 = "suggest_count ";
    /// <summary>
    /// Read and written by IsSuggestPackageShowed as 0 or 1.
    /// </summary>
    public const string KEY_SUGGEST_PACKAGE_SHOWN                 = "suggest_package_shown";

    /// <summary>
    /// Read and written by IsUnlockPaintAll as 0 or 1.
    /// </summary>
    public const string KEY_UNLOCK_PAINT_ALL                      = "unlock_paint_all";

    #endregion

    #region 默认常量

    /// <summary>
    /// Four distinct int codes, 0 to 3; no code in this class compares against them.
    /// </summary>
    public const int    VAL_COMMENT_STATUS_NOT                  = 0;
    public const int    VAL_COMMENT_STATUS_NEXT                 = 1;
    public const int    VAL_COMMENT_STATUS_CANCEL               = 2;
    public const int    VAL_COMMENT_STATUS_OK                   = 3;

    public const int    VAL_FULL_MAX_VELOCITY                   = 500;
    public const int    VAL_FULL_ACCELERATION                   = 50;
    public const int    VAL_FULL_CONTROLLABILITY                = 100;

    /// <summary>
    /// Lock states are signed and neither is 0, so a value read with a default of 0 matches neither
    /// state.
    /// </summary>
    public const int    VAL_LOCKED                              = -1;
    public const int    VAL_UNLOCK                              = 1;

    /// <summary>
    /// Medal codes run from 1 (gold) to 3 (copper) in the same order as the Cup1 to Cup3 events in
    /// CheckFirstPassRace; VAL_UNPASS is -1.
    /// </summary>
    public const int    VAL_PASS_GOLD                           = 1;
    public const int    VAL_PASS_SILVER                         = 2;
    public const int    VAL_PASS_COPPER                         = 3;
    public const int    VAL_UNPASS                              = -1;

    public const int    VAL_LOCK_COIN                           = 0;
    public const int    VAL_LOCK_RMB                            = 10;

    public const string VAL_RICH_CAR                            = "BUGATTI";
    public const string VAL_REGISTER_CAR                        = "FERRARI458";
    public const int    VAL_REGISTER_COIN                       = 5000;
    public const int    VAL_COIN_INIT                           = 2000;
    /// <summary>
    /// Holds the same text as VAL_DEFAULT_HERO_NAME, so either constant reads back as an unchanged
    /// name.
    /// </summary>
    public const string VAL_HERO_NAME_DEFAULT                   = "Hero";
    /// <summary>
    /// The fallback icon used by CheckFirstPersonalChange; VAL_HERO_HEAD_DEFAULT below holds
    /// different text, so the two constants are not interchangeable.
    /// </summary>
    public const string VAL_HERO_ICON_DEFAULT                   = "head_u_01";
    public const string VAL_PHONE_MODEL_DEFAULT                 = "unknown";
    public const string VAL_PHONE_NUMBER_DEFAULT                = "unknown";
    /// <summary>
    /// A const string may be null; any code that uses this default must handle null.
    /// </summary>
    public const string VAL_IMSI_DEFAULT                        = null;
    public const int    VAL_MAX_LEVEL_CAR                       = 4;
    public const string VAL_CHANNEL_ID_MM_MAIN                  = "0000000000";
    public const string VAL_VER                                 = "1.0.00";

    public const string VAL_DEFAULT_HERO_NAME                   = "Hero";
    public const string VAL_HERO_HEAD_DEFAULT                   = "userHead01";
    public const string VAL_DEFAULT_PHONE_MODEL                 = "unknown";

    public const string VAL_QQ_GROUP                            = "100000001";
    public const string VAL_WECHAT                              = "@SampleStudio";
    public const string VAL_SINA_WEIBO                          = "@SampleStudio";
    public const string VAL_TX_WEIBO                            = "@SampleStudio";
    public const string VAL_CONTACT                             = "100000002";
    public const string VAL_HOMEPAGE                            = "www.sample-studio.example";

    /// <summary>
    /// A mutable static flag, not a const, so any code can change it and the change is visible
    /// everywhere for the rest of the session.
    /// </summary>
    public static bool needShowCommendCar = false;

    #endregion

    #region 数值型常量

    /* 是否Demo版
     * false：付费版
     * true：限定时间的Demo版
     */
    public static bool isDemo = false;

    /// <summary>
    /// Despite its VAL_ prefix this is a writable static int, not a constant.
    /// </summary>
    public static int VAL_REGISTER                       = 6;

    #endregion

    #region 字符数组常量

    /// <summary>
    /// Static arrays are shared mutable references; assigning an element changes it for every
    /// reader.
    /// </summary>
    public static string[] VAL_IMSI_UNI_ARRAY            =     // 联通
        { "46001", "46006" };
    public static string[] VAL_IMSI_CT_ARRAY             =     // 电信
        { "46003", "46005" };

    #endregion

    #region 地图钥匙

    #region Get

    /// <summary>
    /// Key builders join an id with a fixed prefix or suffix, e.g. GetKeyLevelIndex("career") gives
    /// "career_LEVEL_INDEX".
    /// </summary>
    public static string GetKeyLevelIndex(string raceMode)
    {
        return raceMode + "_LEVEL_INDEX";
    }

    /// <summary>
    /// Example: ("quick", 3) gives "quick_LEVEL_FIRST_3". CheckFirstIntoRaceBeforeAnim treats this
    /// flag as 1 when unseen, -1 after the first entry and -2 on later entries.
    /// </summary>
    public static string GetKeyLevelFirst(string raceMode, int index)
    {
        return raceMode + "_LEVEL_FIRST_" + index;
    }

    public static string GetKeyLevelFirstFPS(string levelId)
    {
        return "LEVEL_FIRST_FPS_" + levelId;
    }

    public static string GetKeyLevelFirstPass(string levelId)
    {
        return "LEVEL_FIRST_PASS_" + levelId;
    }

    public static string GetKeyLevelFirstPassResult(string levelId, string result)
    {
        // Example: ("L1", "gold") gives "LEVEL_FIRST_PASS_RESULTL1_gold"; the id follows the
        // prefix with no separator.
        return "LEVEL_FIRST_PASS_RESULT" + levelId + "_" + result;
    }

    public static string GetKeyLevelPlayCount(string levelId)
    {
        return "LEVEL_PLAY_COUNT_" + levelId;
    }

    /// <summary>
    /// Levels, maps and cars all use the same "_LOCKED" suffix, so their ids must be distinct from
    /// each other or they would share one PlayerPrefs entry.
    /// </summary>
    public static string GetKeyLevelLocked(string levelId)
    {
        return levelId + "_LOCKED";
    }

    public static string GetKeyLevelPass(string levelId)
    {
        return levelId + "_PASS";
    }

    public static string GetKeyMapLocked(string mapId)
    {
        return mapId + "_LOCKED";
    }

    public static string GetKeyCarLocked(string carName)
    {
        return carName + "_LOCKED";
    }

    public static string GetKeyCarPaintIndex(string carId)
    {
        return carId + "_PAINT_INDEX";
    }

    /// <summary>
    /// Keyed by a paint id, separate from GetKeyCarPaintIndex, which is keyed by the car id.
    /// </summary>
    public static string GetKeyCarPaintLocked(string carPaintId)
    {
        return carPaintId + "_PAINT_LOCKED";
    }

    public static string GetKeyLevelRank(string levelId)
    {
        return levelId + "_RANK";
    }

    public static string GetKeyLevelRecord(string levelId)
    {
        return levelId + "_RECORD";
    }

    /// <summary>
    /// One upgrade-level key per car name for each of the three stats.
    /// </summary>
    public static string GetKeyMaxSpeedLevel(string carName)
    {
        return carName + "_MAX_SPEED_LEVEL";
    }

    public static string GetKeyAccelerationLevel(string carName)
    {
        return carName + "_ACCELERATION_LEVEL";
    }

    public static string GetKeyControllabilityLevel(string carName)
    {
        return carName + "_CONTROLLABILITY_LEVEL";
    }

    /// <summary>
    /// Returns whole seconds since the last Click-method stamp, capped at 99 and zero-padded to two
    /// digits. Example: timeBegin 100.0 and now 112.7 gives 12.7, truncated to 12, giving "12"; an
    /// elapsed time of 5.4 gives "05". If no Click method has run, timeBegin is still 0, the
    /// difference is huge and the result is "99". It also overwrites timeEnd as a side effect.
    /// </summary>
    public static string GetLoadTime()
    {
        timeEnd = new TimeSpan(DateTime.Now.Ticks).TotalSeconds;
        double ts = timeEnd - timeBegin;
        if (ts > 99) ts = 99;
        return String.Format("{0:D2}", (int)ts);
    }
    #endregion

    #endregion

    #region 载入场景

    /// <summary>
    /// The scene the player came from; it is updated only when a non-empty current name is passed
    /// in.
    /// </summary>
    private static string sceneNameLast;
    /// <summary>
    /// The target that LoadLevelByLoading stores before opening the loading scene, exposed through
    /// SceneName2Load.
    /// </summary>
    private static string sceneName2Load;

    /// <summary>
    /// Seconds (from DateTime ticks) set by CheckFirstClickMap, CheckFirstClickCar and
    /// CheckFirstClickStart; the value is 0 until one of them runs.
    /// </summary>
    private static double timeBegin = 0;
    private static double timeEnd = 0;

    /*
     * 载入指定场景
     */
    public static void LoadLevel(string sceneNameCurrent, string sceneNameNext)
    {
        // A null or empty current name keeps the earlier SceneNameLast, so callers can pass null
        // to leave the history as it is.
        if (!string.IsNullOrEmpty(sceneNameCurrent))
        {
            sceneNameLast = sceneNameCurrent;
        }
        // Loads the next scene directly; the pending target in sceneName2Load is left untouched.
        Application.LoadLevel(sceneNameNext);
    }

    /*
     * 通过载入场景载入指定场景
     */
    public static void LoadLevelByLoading(string sceneNameCurrent, string sceneNameNext)
    {
        if (!string.IsNullOrEmpty(sceneNameCurrent))
        {
            sceneNameLast = sceneNameCurrent;
        }
        // An empty next name keeps whatever target was stored before, or null on first use, so the
        // loading scene would act on a stale value.
        if (!string.IsNullOrEmpty(sceneNameNext))
        {
            sceneName2Load = sceneNameNext;
        }
        // Always opens the loading scene first, whatever the arguments were.
        Application.LoadLevel(SCENE_NAME_LOADING);
    }

    #endregion

    #region 获取场景名属性

    /// <summary>
    /// The setter writes the field directly and skips the empty-string check that the load methods
    /// apply.
    /// </summary>
    public static string SceneNameLast
    {
        get
        {
            return sceneNameLast;
        }
        set
        {
            sceneNameLast = value;
        }
    }

    public static string SceneName2Load
    {
        get
        {
            return sceneName2Load;
        }
        set
        {
            sceneName2Load = value;
        }
    }

    #endregion

    #region Demo版相关

    public static bool IsDeadTime()
    {
        return false;
    }

    public static void CheckDemoTime()
    {
        // isDemo becomes true only when an online demo time exists and Utils.IsTimeArrived does
        // not report it as reached; a null time or a reached time both turn demo mode off.
        DateTime? demoTime = PlatformUtil.GetOnlineDemoTime();
        if (null == demoTime)
        {
            isDemo = false;
        }
        else if (Utils.IsTimeArrived(demoTime.Value))
        {
            isDemo = false;
        }
        else
        {
            isDemo = true;
        }
    }

    #endregion

    #region UMeng Event Constant

    public static void CheckFirstLaunch()
    {
        // A missing key reads as 1; the flag is set to -1 before the event is sent, so the event
        // is sent once for as long as the saved preferences last.
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_LAUNCH, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_LAUNCH, -1);
            // "Step" events carry numbered labels from 00 to 17 across the methods below, giving
            // the order of the first-time path through the game.
            PlatformUtil.OnEvent("Step", "00-Start");
        }
    }

    public static void CheckFirstColor()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_COLOR, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_COLOR, -1);
            PlatformUtil.OnEvent("Visit", "Color");
        }
    }

    public static void CheckFirstMainView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_MAIN_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_MAIN_VIEW, -1);
            PlatformUtil.OnEvent("Step", "01-Idle");
        }
    }

    public static void CheckFirstAboutView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_ABOUT_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_ABOUT_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "About");
        }
    }

    public static void CheckFirstHelpView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_HELP_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_HELP_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Help");
        }
    }

    public static void CheckFirstExitView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_EXIT_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_EXIT_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Exit");
        }
    }

    public static void CheckFirstSettingView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_SETTING_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_SETTING_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Setup");
        }
    }

    public static void CheckFirstClickMap()
    {
        // The timestamp is taken on every call, not just the first, so the next CheckFirstIntoMap
        // measures from the most recent click.
        timeBegin = new TimeSpan(DateTime.Now.Ticks).TotalSeconds;
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_CLICK_LEVEL, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_CLICK_LEVEL, -1);
            PlatformUtil.OnEvent("Step", "02-Click_Scene");
        }
    }

    public static void CheckFirstIntoMap()
    {
        // The load time is read on every call, even though it is sent only on the first entry.
        string ts = GetLoadTime();
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_LEVEL, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_LEVEL, -1);
            PlatformUtil.OnEvent("Step", "03-Into_Scene");
            // Example label: a 7-second load gives "04-Into_Scene_07".
            PlatformUtil.OnEvent("Step", "04-Into_Scene_" + ts);
        }
    }

    public static void CheckFirstClickCar()
    {
        timeBegin = new TimeSpan(DateTime.Now.Ticks).TotalSeconds;
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_CLICK_CAR, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_CLICK_CAR, -1);
            PlatformUtil.OnEvent("Step", "05-Click_Car");
        }
    }

    public static void CheckFirstIntoCar()
    {
        string ts = GetLoadTime();
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_CAR, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_CAR, -1);
            PlatformUtil.OnEvent("Step", "06-Into_Car");
            PlatformUtil.OnEvent("Step", "07-Into_Car_" + ts);
        }
    }

    public static void CheckFirstGarageView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_GARAGE_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_GARAGE_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Garage");
        }
    }

    public static void CheckFirstPersonalView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_PERSONAL_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_PERSONAL_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Person");
        }
    }

    public static void CheckFirstPersonalChange(string nameOriginal, string headOriginal)
    {
        // The caller must pass the head and name it read before the edit. A change is detected by
        // comparing them with the currently stored values, and a null headOriginal always counts
        // as a change.
        string headCurrent = PlayerPrefs.GetString(KEY_HERO_ICON, VAL_HERO_ICON_DEFAULT);
        if (!headCurrent.Equals(headOriginal))
        {
            // The first-change flag uses the -1 default / set to 1 convention.
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_CHANGE_HEAD, -1) < 0)
            {  
                PlayerPrefs.SetInt(KEY_IS_FIRST_CHANGE_HEAD, 1);
                PlatformUtil.OnEvent("Visit", "Head");
            }
            // Sent on every head change, not only the first, and carries the new icon name.
            PlatformUtil.OnEvent("Head", headCurrent);
        }

        string nameCurrent = PlayerPrefs.GetString(KEY_HERO_NAME, VAL_HERO_NAME_DEFAULT);
        // A name change sends only the first-time event; there is no per-name event.
        if (!nameCurrent.Equals(nameOriginal))
        {
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_CHANGE_NAME, -1) < 0)
            {
                PlayerPrefs.SetInt(KEY_IS_FIRST_CHANGE_NAME, 1);
                PlatformUtil.OnEvent("Visit", "Name");
            }
        }
    }

    public static void CheckFirstStoreView()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_STORE_VIEW, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_STORE_VIEW, -1);
            PlatformUtil.OnEvent("Visit", "Shop");
        }
    }

    public static void CheckFirstPay(int payPointNum, string result)
    {
        // Only pay points 1, 2 and 3 count as a coin purchase here.
        if (payPointNum == 1 || payPointNum == 2 || payPointNum == 3)
        {
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_COIN_BUY, 1) > 0)
            {
                // Counted when the result starts with "success", or when PayConstant.payWay is 1
                // and the result does not end in "401". Example: payWay 1 with "fail_402" counts.
                // The flag is cleared only when counted, so an earlier failure leaves it for a
                // later attempt.
                if (result.StartsWith("success") || (PayConstant.payWay == 1 && !result.EndsWith("401")))
                {
                    PlayerPrefs.SetInt(KEY_IS_FIRST_COIN_BUY, -1);
                    PlatformUtil.OnEvent("Visit", "CoinBuy");
                }
            }
        }
    }

    public static void CheckFirstClickCarUp()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_CLICK_CAR_UP, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_CLICK_CAR_UP, -1);
            PlatformUtil.OnEvent("Step", "08-Click_CarUp");
        }
    }

    public static void CheckFirstIntoCarUp()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_CAR_UP, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_CAR_UP, -1);
            PlatformUtil.OnEvent("Step", "09-Into_CarUp");
        }
    }

    public static void CheckFirstClickStart()
    {
        // Stamps the start time that CheckFirstIntoRaceBeforeAnim reports as the race load time.
        timeBegin = new TimeSpan(DateTime.Now.Ticks).TotalSeconds;
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_CLICK_START, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_CLICK_START, -1);
            PlatformUtil.OnEvent("Step", "10-Click_Start");
        }
    }

    public static void CheckFirstIntoRaceBeforeAnim()
    {
        string ts = GetLoadTime();
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_RACE_BEFORE_ANIMATION, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_RACE_BEFORE_ANIMATION, -1);
            PlatformUtil.OnEvent("Step", "11-Into_Start");
            PlatformUtil.OnEvent("Step", "12-Into_Start_" + ts);
        }

        /* 进入某道路 */
        int index = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
        // The level is looked up from the current RaceConfig.raceMode and index, and the "_Play"
        // event is sent on every entry.
        LevelInfo levelInfo = RaceConfig.GetLevelInfo(index, RaceConfig.raceMode);
        PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Play");
        // The first entry turns 1 into -1 and sends "_Into"; every later entry stores -2. Both
        // values are negative, so "_Into" is never sent again, and -2 marks a level that has been
        // entered more than once.
        if (PlayerPrefs.GetInt(GetKeyLevelFirst(RaceConfig.raceMode, index), 1) > 0)
        {
            PlayerPrefs.SetInt(GetKeyLevelFirst(RaceConfig.raceMode, index), -1);
            PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Into");
        }
        else
        {
            PlayerPrefs.SetInt(GetKeyLevelFirst(RaceConfig.raceMode, index), -2);
        }

        // Exact, case-sensitive matches on "career" and "quick"; any other mode sends no mode
        // event.
        if (RaceConfig.raceMode.Equals("career"))
        {
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_RACE_BY_CAREER, 1) > 0)
            {
                PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_RACE_BY_CAREER, -1);
                PlatformUtil.OnEvent("Visit", "RaceMode1");
            }
        }
        else if (RaceConfig.raceMode.Equals("quick"))
        {
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_RACE_BY_QUICK, 1) > 0)
            {
                PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_RACE_BY_QUICK, -1);
                PlatformUtil.OnEvent("Visit", "RaceMode2");
            }
        }
    }

    public static void CheckFirstIntoRaceAfterAnim()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_RACE_AFTER_ANIMATION, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_RACE_AFTER_ANIMATION, -1);
            PlatformUtil.OnEvent("Step", "13-Into_Race");
        }
    }

    public static void CheckFirstIntoGuide()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_INTO_GUIDE, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_INTO_GUIDE, -1);
            PlatformUtil.OnEvent("Step", "14-Into_Guide");
        }
    }

    public static void CheckFirstClickGuide()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_CLICK_GUIDE, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_CLICK_GUIDE, -1);
            PlatformUtil.OnEvent("Step", "15-Click_Guide");
        }
    }

    public static void CheckFirstEndGuide()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_END_GUIDE, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_END_GUIDE, -1);
            PlatformUtil.OnEvent("Step", "16-End_Guide");
        }
    }

    public static void CheckFirstUseN2O()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_USE_N2O, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_USE_N2O, -1);
            PlatformUtil.OnEvent("Visit", "N2");
        }
    }

    public static void CheckFirstEndRace()
    {
        if (PlayerPrefs.GetInt(KEY_IS_FIRST_END_RACE, 1) > 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_END_RACE, -1);
            PlatformUtil.OnEvent("Step", "17-End_Race");
        }
    }

    public static void CheckFirstPassRace(LevelInfo levelInfo, string result)
    {
        // The first pass of each level id is reported once. The second event adds the stored play
        // count, which defaults to 0; e.g. Seq 3 with 5 plays gives "Race_3_5".
        if (PlayerPrefs.GetInt(GetKeyLevelFirstPass(levelInfo.Id), -1) < 0)
        {
            PlayerPrefs.SetInt(GetKeyLevelFirstPass(levelInfo.Id), 1);
            PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Pass");
            PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_" + PlayerPrefs.GetInt(GetKeyLevelPlayCount(levelInfo.Id), 0));
        }

        // Each result has its own flag, so each medal type is reported once per level. Gold first
        // and silver later sends Cup1, then Cup2. Any other result string still sets its flag but
        // sends no cup event.
        if (PlayerPrefs.GetInt(GetKeyLevelFirstPassResult(levelInfo.Id, result), -1) < 0)
        {
            PlayerPrefs.SetInt(GetKeyLevelFirstPassResult(levelInfo.Id, result), 1);
            if ("gold".Equals(result))
            {
                PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Cup1");
            }
            else if ("silver".Equals(result))
            {
                PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Cup2");
            }
            else if ("copper".Equals(result))
            {
                PlatformUtil.OnEvent("Pass", "Race_" + levelInfo.Seq + "_Cup3");
            }
        }

    }

    public static void CheckFirstPassRaceCareerAll(int passCount)
    {
        // Needs passCount to equal the number of shown career levels exactly; a larger count does
        // not trigger it. It fires only once.
        if (passCount == RaceConfig.LevelShowList2Career.Count && PlayerPrefs.GetInt(KEY_IS_FIRST_ALL_CAREER_LEVEL_PASS, -1) < 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_ALL_CAREER_LEVEL_PASS, 1);
            PlatformUtil.OnEvent("Pass", "Race_98_PASS");

            // Race_00_PASS is sent by whichever of the two all-pass methods completes second,
            // because only then is the other mode's flag already 1.
            if (PlayerPrefs.GetInt(KEY_IS_FIRST_ALL_QUICK_LEVEL_PASS, -1) > 0)
            {
                PlatformUtil.OnEvent("Pass", "Race_00_PASS");
            }
        }
    }

    public static void CheckFirstPassRaceQuickAll(int passCount)
    {
        // Mirrors the career check, using the quick-race list count and flag.
        if (passCount == RaceConfig.LevelShowList2Quick.Count && PlayerPrefs.GetInt(KEY_IS_FIRST_ALL_QUICK_LEVEL_PASS, -1) < 0)
        {
            PlayerPrefs.SetInt(KEY_IS_FIRST_ALL_QUICK_LEVEL_PASS, 1);
            PlatformUtil.OnEvent("Pass", "Race_99_PASS");

            if (PlayerPrefs.GetInt(KEY_IS_FIRST_ALL_CAREER_LEVEL_PASS, -1) > 0)
            {
                PlatformUtil.OnEvent("Pass", "Race_00_PASS");
            }
        }
    }

    #endregion

    #region 可用性设置的属性

    public static bool IsSuggestPackageShowed
    {
        get
        {
            // Only a stored value of exactly 1 reads as true; a missing key or any other value
            // reads as false.
            return PlayerPrefs.GetInt(KEY_SUGGEST_PACKAGE_SHOWN, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(KEY_SUGGEST_PACKAGE_SHOWN, value ? 1 : 0);
        }
    }

    public static bool IsUnlockPaintAll
    {
        get
        {
            // Same 0/1 encoding as IsSuggestPackageShowed; setting false writes 0 rather than
            // deleting the key.
            return PlayerPrefs.GetInt(KEY_UNLOCK_PAINT_ALL, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(KEY_UNLOCK_PAINT_ALL, value ? 1 : 0);
        }
    }

    #endregion
}
