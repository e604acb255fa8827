/*
 * Holds player settings in static fields that mirror PlayerPrefs. Each persisted setter stores the
 * new value under its key, and LoadData reads every key back with its default, so LoadData must
 * run before the getters return saved values. Render quality is also pushed to QualitySettings
 * when it differs from the active level. The two guide flags fall back to checking whether the
 * player is at the first career level.
 */
using UnityEngine;

public class GameSettings
{
    public enum ControlWayEnum
    {
        GRAVITY = 0,
        KEY = 1,  //default
        DEFAULT = 1,
    }
    /// <summary>
    /// Starts as GRAVITY until LoadData runs; LoadData's default for a missing key is KEY.
    /// </summary>
    private static int controlWay = (int)ControlWayEnum.GRAVITY;
    public static int ControlWay
    {
        set
        {
            controlWay = value;
            PlayerPrefs.SetInt("control_way", controlWay);
        }
        get
        {
            return controlWay;
        }
    }
    public enum SwitchEnum
    {
        ON = 1,
        OFF = 0,
        DEFAULT = 1,
    }
    private static int musicSwitch;
    private static int soundSwitch;
    public static int MusicSwitch
    {
        set
        {
            musicSwitch = value;
            PlayerPrefs.SetInt("music_switch", musicSwitch);
        }
        get
        {
            return musicSwitch;
        }
    }

    public static int SoundSwitch
    {
        set
        {
            soundSwitch = value;
            PlayerPrefs.SetInt("sound_switch", soundSwitch);
        }
        get
        {
            return soundSwitch;
        }
    }
    
    public enum ViewIndexEnum
    {
        Far = 0,  //default
        Near = 1,
        DEFAULT = 0,
    }
    private static int viewIndex;
    public static int ViewIndex
    {
        set
        {
            viewIndex = value;
            PlayerPrefs.SetInt("view_way", viewIndex);
        }
        get
        {
            return viewIndex;
        }
    }

    /// <summary>
    /// Held only in memory; it is not written to or read from PlayerPrefs.
    /// </summary>
    private static bool gravitySensorEnable;
    public static bool GravitySensorEnable
    {
        set
        {
            gravitySensorEnable = value;
        }
        get
        {
            return gravitySensorEnable;
        }
    }

    private static int renderQuality;
    public static int RenderQuality
    {
        set 
        {
            renderQuality = value;
            PlayerPrefs.SetInt("quality_switch", value);
            // Applied to QualitySettings at once, and only when the active level differs.
            if (QualitySettings.GetQualityLevel() != renderQuality)
            {
                QualitySettings.SetQualityLevel(renderQuality);
            }
        }
        get
        {
            return renderQuality;
        }
    }
    private static int qualitySuggestCount;
    public static int QualitySuggestCount
    {
        set 
        {
            qualitySuggestCount = value;
            // The key includes a trailing space and must match the one LoadData reads.
            PlayerPrefs.SetInt("suggest_count ", value);
        }
        get
        {
            return qualitySuggestCount;
        }
    }

    public static void LoadData()
    {
        controlWay = PlayerPrefs.GetInt("control_way", (int)ControlWayEnum.KEY);
        musicSwitch = PlayerPrefs.GetInt("music_switch", (int)SwitchEnum.ON);
        soundSwitch = PlayerPrefs.GetInt("sound_switch", (int)SwitchEnum.ON);
        viewIndex = PlayerPrefs.GetInt("view_way", (int)ViewIndexEnum.Far);
        qualitySuggestCount = PlayerPrefs.GetInt("suggest_count ", 0);
        // Without a saved value the quality index defaults to 2, and LoadData applies it right
        // away.
        renderQuality = PlayerPrefs.GetInt("quality_switch", 2);
        if (QualitySettings.GetQualityLevel() != renderQuality)
        {
            QualitySettings.SetQualityLevel(renderQuality);
        }
        // Guide flags are stored as 1 or 0; any positive saved value counts as finished.
        guideFinished4Key = PlayerPrefs.GetInt("guide_finished4key", 0) > 0 ? true : false;
        guideFinished4Gravity = PlayerPrefs.GetInt("guide_finished4gravity", 0) > 0 ? true : false;
    }
      
    private void SaveData()
    {
 
    }
    private static bool guideFinished4Key = false;
    public static bool GuideFinished4Key
    {
        get
        {
            // Once the flag is set the guide counts as finished; otherwise it counts as unfinished
            // only in career mode at level index 0. Example: a career player with no saved index
            // reads 0 from PlayerPrefs and gets false, while any other mode gets true.
            if (guideFinished4Key)
            {
                return true;
            }

            int currentIndex = PlayerPrefs.GetInt(Constant.GetKeyLevelIndex(RaceConfig.raceMode));
            if (currentIndex == 0 && (RaceConfig.raceMode.Equals("career")))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            // Setting false stores 0, but the getter can still report true outside the first
            // career level.
            guideFinished4Key = value;
            if (guideFinished4Key)
            {
                PlayerPrefs.SetInt("guide_finished4key", 1);
            }
            else
            {

                PlayerPrefs.SetInt("guide_finished4key", 0);
            }
        }
    }
    private static bool guideFinished4Gravity = false;
    public static bool GuideFinished4Gravity
    {
        get
        {
            if (guideFinished4Gravity)
            {
                return true;
            }

            // The gravity guide takes its level index from PayLogic rather than from the
            // PlayerPrefs key used for the key guide.
            int currentIndex = PayLogic.GetCurrentLevelIndex(RaceConfig.raceMode);
            if (currentIndex == 0 && (RaceConfig.raceMode.Equals("career")))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        set
        {
            guideFinished4Gravity = value;
            if (guideFinished4Gravity)
            {
                PlayerPrefs.SetInt("guide_finished4gravity", 1);
            }
            else
            {

                PlayerPrefs.SetInt("guide_finished4gravity", 0);
            }
        }
    }
}
