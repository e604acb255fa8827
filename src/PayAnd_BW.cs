using UnityEngine;
public class PayAnd_BW : AbstractPayPlugin

{

    public PayAnd_BW()
    {
    }

    public override void Pay(int money)
    {
        // Treats money as a row index into PayPointInfo_BW, passing column 0 as-is and column 1
        // parsed as an int; a non-numeric column 1 makes int.Parse throw.
        PlatformUtil.Instance.PayBW(PaymentSettings.PayPointInfo_BW[money, 0], int.Parse(PaymentSettings.PayPointInfo_BW[money, 1]));
    }

    public override bool HandleSuccessCode(string successCode)
    {
        // The code is ignored, so every call reports success.
        bool a = true;
        return a;
    }

    public override int HandleFailedCode(string failedCode)
    {
        // The code is ignored and the same fixed value is always returned.
        int code = 90;
        return code;
    }

    public override bool ShowConfirmDialog()
    {
        return true;
    }
}
