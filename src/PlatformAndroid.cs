/*
 * Bridges PlatformInterface to Java on Android: every method forwards its arguments to the current
 * Unity activity through AndroidJavaObject.Call, typed by the return value it expects. The
 * activity is looked up on first use and reused after that. Arguments must keep the order and
 * types of the Java method's parameters, because the call is matched by name and argument types.
 */
using UnityEngine;

/// <summary>
/// Each member calls the Java method of the same name on the game's Android activity.
/// </summary>
public class PlatformAndroid : PlatformInterface
{
    /// <summary>
    /// Cached reference, null until the Activity getter first runs.
    /// </summary>
    private AndroidJavaObject activity;

    private AndroidJavaObject Activity
    {
        get
        {
            // Reads UnityPlayer's static currentActivity only once; later reads return the cached
            // object.
            if (activity == null)
            {
                AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return activity;
        }
    }

    public string GetModel()
    {
        // Call<string> converts the Java return value to a C# string; the bool and int calls below
        // work the same way.
        return Activity.Call<string>("GetModel");
    }

    public string GetVersionName()
    {
        return Activity.Call<string>("GetVersionName");
    }

    public string GetIMSI()
    {
        return Activity.Call<string>("GetIMSI");
    }

    public void CopyText(string text)
    {
        // Void calls use the untyped Call and ignore any Java return value.
        Activity.Call("CopyText", text);
    }

    public void Comment()
    {
        Activity.Call("Comment");
    }

    public void CallPhone(string number)
    {
        Activity.Call("CallPhone", number);
    }

    public bool Pay_getSettingMoreGames()
    {
        return Activity.Call<bool>("Pay_getSettingMoreGames");
    }

    public void Pay_ShowMoreGames()
    {
        Activity.Call("Pay_ShowMoreGames");
    }

    public bool Pay_Exit()
    {
        return Activity.Call<bool>("Pay_Exit");
    }

    public void UMeng_OnEvent(string eventId, string label)
    {
        Activity.Call("UMeng_OnEvent", eventId, label);
    }

    public void UMeng_ShowFeedBack()
    {
        Activity.Call("UMeng_ShowFeedBack");
    }

    public void UMeng_StartLevel(string level)
    {
        Activity.Call("UMeng_StartLevel", level);
    }

    public void UMeng_FailLevel(string level)
    {
        Activity.Call("UMeng_FailLevel", level);
    }

    public void UMeng_FinishLevel(string level)
    {
        Activity.Call("UMeng_FinishLevel", level);
    }

    public void UMeng_Pay(double money, double coin, int payWay)
    {
        // Both UMeng_Pay overloads call the same Java name; the Java side tells them apart by
        // argument count and types, three against five.
        Activity.Call("UMeng_Pay", money, coin, payWay);
    }

    public void UMeng_Pay(double money, string item, int number, double price, int payWay)
    {
        Activity.Call("UMeng_Pay", money, item, number, price, payWay);
    }

    public void UMeng_Buy(string item, int number, double price)
    {
        Activity.Call("UMeng_Buy", item, number, price);
    }

    public void UMeng_Use(string item, int number, double price)
    {
        Activity.Call("UMeng_Use", item, number, price);
    }

    public void UMeng_Bonus(string item, int num, double price, int trigger)
    {
        Activity.Call("UMeng_Bonus", item, num, price, trigger);
    }

    public void UMeng_FlushData()
    {
        Activity.Call("UMeng_FlushData");
    }

    public string UMeng_GetConfigParams(string key)
    {
        return Activity.Call<string>("UMeng_GetConfigParams", key);
    }

    public string Pay_GetUMengMainChannelID()
    {
        return Activity.Call<string>("Pay_GetUMengMainChannelID");
    }

    public string Pay_GetUMengChannelID()
    {
        return Activity.Call<string>("Pay_GetUMengChannelID");
    }

    public int Pay_GetActivePluginID()
    {
        return Activity.Call<int>("Pay_GetActivePluginID");
    }

    public void Pay_Oder(string payCode, string arg1, string arg2, string arg3)
    {
        // All four strings pass through unchanged; what the three extra arguments mean is up to
        // the Java method.
        Activity.Call("Pay_Oder", payCode, arg1, arg2, arg3);
    }

    public void PayBW(string payType, int price)
    {
        Activity.Call("PayBW", payType, price);
    }
}
