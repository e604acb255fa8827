/*
 * Plugin that sends payPointNum as decimal text for the order, accepts every success code and
 * reports 90 for every failure.
 */
using UnityEngine;

public class PayIOS_KY : AbstractPayPlugin
{
	
	override public void Pay (int payPointNum)
	{
		PlatformUtil.Instance.Pay_Oder(payPointNum.ToString(), "", "", "");
	}
	
	override public bool HandleSuccessCode(string code)
	{
		bool result = true;
		return result;
	}
	
	override public int HandleFailedCode(string codeStr)
	{
		int result = 90;
		return result;
	}
}
