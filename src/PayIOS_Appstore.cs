using UnityEngine;
using System;

public class PayIOS_Appstore : AbstractPayPlugin
{	
	/// <summary>
	/// Implicit values run from 0 to 5 in declaration order, and the parsed code is compared to
	/// them.
	/// </summary>
	public enum ErrorCodeEnum
	{
		/// <summary>
		/// Unknown error.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Client is not allowed to issue the request, etc.
		/// </summary>
		ClientInvalid,
		/// <summary>
		/// User cancelled the request, etc.
		/// </summary>
		PaymentCancelled,
		/// <summary>
		/// Purchase identifier was invalid, etc.
		/// </summary>
		PaymentInvalid,
		/// <summary>
		/// This device is not allowed to make the payment.
		/// </summary>
		PaymentNotAllowed,
		/// <summary>
		/// Product is not available in the current storefront.
		/// </summary>
		StoreProductNotAvailable,
	};
	
	override public void Pay (int payPointNum)
	{
		Debug.Log ("Current pay point: " + payPointNum);
		// Pay points above 3 are clamped, so they all send index 3 of PayPointInfo_APPSTORE.
		if (payPointNum > 3) {
			payPointNum = 3;
		}
		
		PlatformUtil.Instance.Pay_Oder(PaymentSettings.PayPointInfo_APPSTORE[payPointNum], "", "", "");
	}
	
	override public bool HandleSuccessCode(string code)
	{
		bool result = true;
		return result;
	}
	
	override public int HandleFailedCode(string codeStr)
	{
		// Empty, non-numeric or out-of-range codes give 90. Cancel maps to 10, not allowed to 40,
		// and an invalid client, payment or product to 60.
		int result = 90;
		
		if (!string.IsNullOrEmpty(codeStr)) {
			try {
				int code = int.Parse(codeStr);
				
				switch (code) {
				case (int)ErrorCodeEnum.Unknown://未知错误
					result = 90;
					break;
				case (int)ErrorCodeEnum.ClientInvalid://客户端无效
					result = 60;
					break;				
				case (int)ErrorCodeEnum.PaymentCancelled://用户取消
					result = 10;
					break;
				case (int)ErrorCodeEnum.PaymentInvalid://购买标识无效
					result = 60;
					break;
				case (int)ErrorCodeEnum.PaymentNotAllowed://不允许购买
					result = 40;					
					break;
				case (int)ErrorCodeEnum.StoreProductNotAvailable://产品当前商店不可用
					result = 60;
					break;
				default:
					result = 90;
					break;
				}
				
			} catch(Exception e) {}
		}
		
		return result;
	}
}
