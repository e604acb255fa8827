/*
 * Runs one purchase at a time through static state. PayWithCoin spends coins kept in PlayerPrefs
 * and, when the balance is short, offers a coin pack bought through Payment.Pay. PayWithRMB buys a
 * pay point directly. Each flow stores the caller's delegate, data and pay point, shows an
 * optional confirm dialog, and ends in CallPayDelegate, which clears the delegate so another
 * request can start. A request that arrives while a delegate is stored is answered at once with
 * false.
 */
using UnityEngine;

public class PayConstant {	
	private static string TAG = "PayConstant";
	
	public const string VAL_RESULT_SUCCESS = "success";
	
	private static string PREFAB_OBJPAY_PATH = "Prefabs/UI/ObjPay";
	
	private static int costCoins = 0;
	private static int payPointNum = 0;
	/// <summary>
	/// Non-null while a purchase is pending, which makes it the busy flag checked by both PayWith
	/// methods.
	/// </summary>
	private static PayDelegate payDelegate = null;
	private static int callbackData;

	public static int[] SIGN_IN_COIN_ARRAY = {
		300,
		600,
		1000,
		1500,
		3000,
		5000,
		10000
	};
	
	public struct ChargeInfo
	{
		public int coins;
		public int discount;
		public int rmb;

		public ChargeInfo(int coins, int rmb, int discount)
		{
			this.coins = coins;
			this.discount = discount;
			this.rmb = rmb;
		}
	}
	
	/// <summary>
	/// Indexed by pay point minus one: CHARGE_01 through CHARGE_03 and CHARGE_BIG use entries 0
	/// through 3.
	/// </summary>
	public static readonly ChargeInfo[] charges = new ChargeInfo[]{
		new ChargeInfo(20000, 2, 0),
		new ChargeInfo(100000, 6, 6),
		new ChargeInfo(200000, 10, 5),
		new ChargeInfo(200000, 20, 0),
	};
	
	public static string payWayStr
	{
		get { 
			return Payment.PayWayFormat;
		}
	}
	
	public static int payWay
	{
		get { 
			return PlatformUtil.GetPayWay();
		}
	}

	public static string GetPayChannel()
	{
		return PlatformUtil.GetMainChannelId();
	}
	
	public static string GetPayChannelMM()
	{
		return PlatformUtil.GetMainChannelId();
	}
	
	public static void RestoreMyPurchases()
	{
	}
	
	public static bool needShowAlert
	{
		get {
			return Payment.PayPlugin.ShowConfirmDialog();
		}
	}
	
	public enum PayPointNum
	{
		CHARGE_01 = 1,
		CHARGE_02 = 2,
		CHARGE_03 = 3,
		CHARGE_BIG = 4,
		
		UNLOCK_LEVEL_ALL = 5,
		UNLOCK_CAR_01 = 6, 
		UNLOCK_CAR_R8 = 6, 
		UNLOCK_CAR_02 = 7,
		UNLOCK_CAR_F458 = 7,
		UNLOCK_CAR_03 = 8,
		UNLOCK_CAR_LP570 = 8,
		UNLOCK_CAR_NUSTAND = 9,
		UNLOCK_CAR_AGERA = 10,
		REGISTER = 11,
		UNLOCK_COLOR1 = 12,
		UNLOCK_COLOR2 = 13,
		NEWER_PACKAGE = 14,
		UNLOCK_PAINT_ALL = 15,
	}
	
	public delegate void PayDelegate(bool success, int code, int data);

	public static void PayWithCoin(string msg, int coin, PayDelegate callback, int data)
	{
		if(payDelegate != null){
			Payment.Log(TAG, "PayWithCoin busy ================ " + coin);
			callback(false, 0, data);
			return;
		}
		
		payDelegate = callback;
		costCoins = coin;
		callbackData = data;
		
		// A null message skips the dialog and goes straight to the coin check.
		if(msg != null)
			EventListen2DialogAlert.ShowDialog(msg, PayWithCoinDialogConfirmed, PayWithCoinDialogCanceled);
		else
			PayWithCoinDialogConfirmed(null);
	}
	
	public static int CoinBank {
		get {
			return PlayerPrefs.GetInt ("coin_count", 0);
		}
		set {
			PlayerPrefs.SetInt ("coin_count", value);
		}
	}
	
	/// <summary>
	/// Reads, adds and writes back through CoinBank and returns the new balance; a negative coin
	/// lowers it.
	/// </summary>
	public static int AddCoin2Bank(int coin) {
		int count = CoinBank;
		count += coin;
		CoinBank = count;
		
		return count;
	}
	
	private static void PayWithCoinDialogConfirmed(GameObject btn)
	{
		int coins = CoinBank;

		if(coins >= costCoins){
			
			CoinBank = coins - costCoins;
			CallPayDelegate(true, 0, callbackData);
		}else{
			string msg = null;
			
			// Picks the first of the first three packs that covers the shortfall; the loop bound
			// leaves out the last entry. CHARGE_03 is the fallback when none is enough. For
			// example, with 5000 coins and a cost of 60000, 25000 is not enough but 105000 is, so
			// i=1 selects CHARGE_02.
			payPointNum = (int)PayPointNum.CHARGE_03;
			for (int i = 0; i < charges.Length - 1; i++)
			{
				if (coins+charges[i].coins >= costCoins)
				{
					payPointNum = (int)PayPointNum.CHARGE_01 + i;
					break;
				}
			}
			
			// payPointNum - 1 turns the chosen pay point back into its charges index.
			msg = "您的金币数量不足了，购买[ffee64]" + charges[payPointNum-1].coins + "个金币(" + charges[payPointNum-1].rmb+ "元) [-]来完成操作？";
			EventListen2DialogAlert.ShowDialog(msg, "购买", CoinNotEnoughDialogConfirmed, 
				"取消", CoinNotEnoughDialogCanceled);
		}
	}
	
	private static void PayWithCoinDialogCanceled(GameObject btn)
	{
		CallPayDelegate(false, 0, callbackData);
	}
	
	public static void PayWithCoinResultCallback(bool isSuccess, int code)
	{
		Debug.Log ("PayWithCoinResultCallback" + isSuccess);
		if(isSuccess)
		{
			// On success the pack's coins are banked and the coin check runs again, which either
			// spends them or offers another pack. Failure ends the request with false.
			int chargeIndex = payPointNum - 1;
			int count = AddCoin2Bank(charges[chargeIndex].coins);
			
			PayWithCoinDialogConfirmed(null);
		}
		else
		{
			PayWithCoinDialogCanceled(null);
		}
	}
	
	private static void CoinNotEnoughDialogConfirmed(GameObject btn)
	{
		CreateObjPay();
		
		Payment.Log(TAG, "CoinNotEnoughDialogConfirmed " );
		Payment.Pay(payPointNum, PayWithCoinResultCallback, 0);
	}
	
	private static void CoinNotEnoughDialogCanceled(GameObject btn)
	{
		CallPayDelegate(false, 0, callbackData);
	}
	
	public static void PayWithRmbResultCallback(bool isSuccess, int code)
	{
		Payment.Log(TAG, "PayWithRmbResultCallback ================ " + isSuccess + "," + code);
		
		CallPayDelegate(isSuccess, code, callbackData);
	}
	
	private static void PayWithRmbDialogConfirmed(GameObject btn)
	{
		CreateObjPay();
		
		Payment.Log(TAG, "PayWithRmbDialogConfirmed" );
		Payment.Pay(payPointNum, PayWithRmbResultCallback, 0);
	}
	
	/// <summary>
	/// The delegate is cleared before it is called, so the callback can start a new purchase
	/// without being refused as busy.
	/// </summary>
	private static void CallPayDelegate(bool isSuccess, int code, int data){
		PayDelegate call = payDelegate;
		payDelegate = null;
		call(isSuccess, code, data);
	}
	
	private static void PayWithRmbDialogCanceled(GameObject btn)
	{
		Payment.Log(TAG, "PayWithRmbDialogCanceled ================ ");
		
		CallPayDelegate(false, 0, callbackData);
	}
	
	public static void PayWithRMB(string msg, int payPoint, PayDelegate callback, int data)
	{
		PayWithRMB(msg, "确认", "取消", payPoint, callback, data);
	}	
	
	public static void PayWithRMB(string msg, string btn1, string btn2, int payPoint, PayDelegate callback, int data)
	{
		// Refuses a second request while one is pending, without touching the stored pay point or
		// data.
		if(payDelegate != null){
			Payment.Log(TAG, "PayWithRMB busy ================ " + payPoint);
			callback(false, 0, data);
			return;
		}
		
		Payment.Log(TAG, "PayWithRMB ================ " + payPoint);
		payPointNum = payPoint;
		payDelegate = callback;
		callbackData = data;
		
		if(msg != null)
			EventListen2DialogAlert.ShowDialog(msg, btn1, PayWithRmbDialogConfirmed, btn2, PayWithRmbDialogCanceled);
		else
			PayWithRmbDialogConfirmed(null);
	}
	
	private static void CreateObjPay()
	{
		// Loads and instantiates the prefab only when no object tagged ObjPay is found. Otherwise
		// the existing object is reused.
		GameObject objPay = GameObject.FindGameObjectWithTag("ObjPay");
		
		if (objPay == null) {
			GameObject objPayTmpl = Resources.Load(PREFAB_OBJPAY_PATH, typeof(GameObject)) as GameObject;
			objPay = Object.Instantiate (objPayTmpl) as GameObject;
			objPay.name = "ObjPay";
		}
	}
}
