using System;
using UnityEngine;

/// <summary>
/// Plugin that sends payPointNum as decimal text for the order and accepts every success code. A
/// failure code of 3 gives 10; any other, empty or unparsable code gives 90.
/// </summary>
public class PayAnd_ZYF : AbstractPayPlugin
{

	override public void Pay(int payPointNum)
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
		
		if (!string.IsNullOrEmpty(codeStr)) {
			try {
				int code = int.Parse(codeStr);
				
				if (code == 3) {
					result = 10;
				}
				
			} catch(Exception e) {}
		}
		
		return result;
	}
}
