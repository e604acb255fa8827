/*
 * Plugin that places no real order. Pay sends onPayResult with "success" to the object tagged
 * ObjPay when one exists, and nothing happens otherwise. Success codes are always accepted and
 * failures always map to 90.
 */
using UnityEngine;

public class Pay_Editor : AbstractPayPlugin
{	
	override public void Pay (int payPointNum)
	{
		GameObject objPay = GameObject.FindGameObjectWithTag("ObjPay");
		
		if (objPay) {
			objPay.SendMessage("onPayResult", "success");
		}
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
