/*
 * Plugin that orders the same fixed pay point whatever payPointNum is. It accepts every success
 * code and reports 90 for every failure.
 */
using UnityEngine;

public class PayAnd_FREE : AbstractPayPlugin
{

	override public void Pay(int payPointNum)
	{
		PlatformUtil.Instance.Pay_Oder("paypoint", "", "", "");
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
