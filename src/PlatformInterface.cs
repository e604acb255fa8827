/// <summary>
/// Platform facade: device model, version and IMSI, text copy, comment and phone calls, the
/// more-games and exit hooks, the UMeng_ event, level, pay and item calls with config lookup, and
/// the channel IDs, active plugin ID and order calls used for payment. PlatformAndroid implements
/// every member.
/// </summary>
public interface PlatformInterface
{
    string GetModel();
    string GetVersionName();
    string GetIMSI();
    void CopyText(string text);
    void Comment();
    void CallPhone(string number);

    bool Pay_getSettingMoreGames();
    void Pay_ShowMoreGames();
    bool Pay_Exit();

    // umeng
    void UMeng_OnEvent(string eventId, string label);
    void UMeng_ShowFeedBack();
    void UMeng_StartLevel(string level);
    void UMeng_FailLevel(string level);
    void UMeng_FinishLevel(string level);
    void UMeng_Pay(double money, double coin, int payWay);
    void UMeng_Pay(double money, string item, int number, double price, int payWay);
    void UMeng_Buy(string item, int number, double price);
    void UMeng_Use(string item, int number, double price);
    void UMeng_Bonus(string item, int num, double price, int trigger);
    void UMeng_FlushData();
    string UMeng_GetConfigParams(string key);

    // pay
    string Pay_GetUMengMainChannelID();
    string Pay_GetUMengChannelID();
    int Pay_GetActivePluginID();
    void Pay_Oder(string payCode, string arg1, string arg2, string arg3);
    void PayBW(string payType, int price);
}
