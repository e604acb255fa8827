/*
 * Billing plugin that orders PaymentSettings.PayPointInfo_CT[payPointNum] and accepts every
 * success code. It maps numeric failure codes to 10, 30, 50, 60 or 70 by testing branches in
 * order, with 90 for anything unmatched, empty or unparsable.
 */
using System;
using UnityEngine;

public class PayAnd_CT : AbstractPayPlugin
{
	
	override public void Pay(int payPointNum)
	{
		PlatformUtil.Instance.Pay_Oder(PaymentSettings.PayPointInfo_CT[payPointNum], "", "", "");
	}
	
	override public bool HandleSuccessCode(string code)
	{
		bool result = true;
		return result;
	}
	
	override public int HandleFailedCode(string codeStr)
	{
		int result = 90;
		
		if (!string.IsNullOrEmpty(codeStr)) {
			try {
				int code = int.Parse(codeStr);
				
				if (code == 10) {
					result = 10;
				} else if (code == -207) {
					result = 30;
				} else if (code == -300) {
					result = 50;
				} else if ((code == -103) || (code == -105) || (code == -106)
				           || (code == -206) || (code == -301)) {
					result = 60;
				} else if ((code <= -100 && code >= -102)
				           || (code <= -200 && code >= -205)) {
					result = 70;
				}
			} catch(Exception e) {}	
		}
		
		return result;
	}
}
