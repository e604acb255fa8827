/*
 * Static entry point to platform services: most calls go through one lazily created
 * PlatformInterface, a PlatformAndroid, for device details, clipboard, phone, store actions,
 * analytics events and online configuration values. Several wrappers replace empty results with
 * fallbacks or reshape them, such as shortening the device model into a default player name or
 * turning an online value into a date. Payment analytics attach Payment.CurrentPayWay, and
 * configuration lookups can append the main channel ID to the key so the value is read per
 * channel.
 */
using System;
using UnityEngine;

public class PlatformUtil
{
    private static PlatformInterface platformImp;
    public PlatformUtil() { }
    /// <summary>
    /// Created on first access and reused afterwards; no other implementation is chosen here.
    /// </summary>
    public static PlatformInterface Instance
    {
        get
        {
            if (platformImp == null)
            {
                platformImp = new PlatformAndroid();
            }

            return platformImp;
        }
    }

    public static string GetModel()
    {
        return Instance.GetModel();
    }

    public static string GetVersionName()
    {
        string versionName = Instance.GetVersionName();
        // Null or empty version names fall back to "1.0.00".
        if (!string.IsNullOrEmpty(versionName))
        {
            return versionName;
        }
        return "1.0.00";
    }

    public static string GetDefaultHeroName()
    {
        string model = GetModel();
        if (!string.IsNullOrEmpty(model))
        {
            // Models longer than 8 characters keep their first 6 plus "..", so a 10-character
            // model becomes 8 characters; models of up to 8 are kept whole, and an empty model
            // gives "Hero".
            if (model.Length > 8)
            {
                return model.Substring(0, 6) + "..";
            }
            else
            {
                return model;
            }
        }

        return "Hero";
    }

    public static string GetIMSI()
    {
        return Instance.GetIMSI();
    }

    public static string GetPhoneModel()
    {
        string model = GetModel();
        // Unlike GetDefaultHeroName, the full model is kept, with "unknown" for null or empty.
        if (!string.IsNullOrEmpty(model))
        {
            return model;
        }

        return "unknown";
    }

    public static void CopyText(string text)
    {
        Instance.CopyText(text);
    }

    public static void Comment()
    {
        Instance.Comment();
    }

    public static void CallPhone(string number)
    {
        Instance.CallPhone(number);
    }

	public static bool NeedShowMoreGames(){
		return Instance.Pay_getSettingMoreGames();
	}

	public static void ShowMoreGames(){
		Instance.Pay_ShowMoreGames();
	}

	public static bool ExitExtra(){
		return Instance.Pay_Exit();
	}

    // umeng
    public static void OnEvent(string eventId, string label)
    {
        Instance.UMeng_OnEvent(eventId, label);
    }

    public static void ShowFeedBack()
    {
        Instance.UMeng_ShowFeedBack();
    }

    public static void StartLevel(string level)
    {
        Instance.UMeng_StartLevel(level);
    }

    public static void FailLevel(string level)
    {
        Instance.UMeng_FailLevel(level);
    }

    public static void FinishLevel(string level)
    {
        Instance.UMeng_FinishLevel(level);
    }

    public static void Pay(double money, double coin)
    {
        // Both Pay overloads add Payment.CurrentPayWay to the analytics record.
        Instance.UMeng_Pay(money, coin, Payment.CurrentPayWay);
    }

    public static void Pay(double money, string item, int number, double price)
    {
        Instance.UMeng_Pay(money, item, number, price, Payment.CurrentPayWay);
    }

    public static void Buy(string item, int number, double price)
    {
        Instance.UMeng_Buy(item, number, price);
    }

    public static void Use(string item, int number, double price)
    {
        Instance.UMeng_Use(item, number, price);
    }

    public static void Bonus(string item, int num, double price, int trigger)
    {
        Instance.UMeng_Bonus(item, num, price, trigger);
    }

    public static void Resume()
    {
    }

    public static void Pause()
    {
    }

    public static void FlushData()
    {
        Instance.UMeng_FlushData();
    }

    public static string GetConfigParams(string key, bool appendChannel)
    {
        // With appendChannel, a key such as "switch_demo" becomes "switch_demo#" followed by the
        // main channel ID before the lookup.
        if (appendChannel)
        {
            key = key + "#" + Instance.Pay_GetUMengMainChannelID();
        }
        return Instance.UMeng_GetConfigParams(key);
    }

    public static string GetChannelId()
    {
        return Instance.Pay_GetUMengChannelID();
    }

    public static string GetMainChannelId()
    {
        return Instance.Pay_GetUMengMainChannelID();
    }

    public static int GetPayWay()
    {
        return Instance.Pay_GetActivePluginID();
    }

    public static bool NeedVerifyMono2()
    {
        return false;
    }
	
	public static bool NeedShowGiftStart(){
		return false;
	}

    private static bool HandleOnlineSwitch(string val, bool defaultVal)
    {
        // Spaces are stripped and case lowered before comparing, so " On " reads as on. A
        // non-empty value that is neither on nor off returns the opposite of defaultVal, while
        // null or empty returns defaultVal itself.
        if (!string.IsNullOrEmpty(val))
        {
            val = val.Replace(" ", string.Empty);
            val = val.ToLower();
            if (val.Equals("on"))
            {
                return true;
            }
            else if (val.Equals("off"))
            {
                return false;
            }
            else
            {
                return !defaultVal;
            }
        }

        return defaultVal;
    }

    public static DateTime? GetOnlineDemoTime()
    {
        string val = PlatformUtil.GetConfigParams("switch_demo", true);
        if (!string.IsNullOrEmpty(val))
        {
            // The value is expected as year_month_day. Missing parts or non-numeric text throw
            // inside the try and yield null, as does an empty value.
            string[] array = val.Split(new char[] { '_' });
            int year = 0, month = 0, day = 0;
            try
            {
                year = int.Parse(array[0]);
                month = int.Parse(array[1]);
                day = int.Parse(array[2]);
            }
            catch (Exception)
            {
                return null;
            }

            return new DateTime(year, month, day);
        }

        return null;
    }

    public static bool IsUCChannel()
    {
        string channel = GetMainChannelId();
        // Only IDs with the "MM_" prefix are compared, by exact match, against
        // PlatformConstant.UCChannelArray.
        if (channel.StartsWith("MM_"))
        {
            foreach (string ucChannel in PlatformConstant.UCChannelArray)
            {
                if (channel.Equals(ucChannel))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
