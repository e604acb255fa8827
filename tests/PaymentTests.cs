/*
 * Exercises the payment layer through the engine host's fake device. The active plugin id picks
 * which native call and pay point id an order sends. Confirm alerts gate RMB and coin-pack
 * purchases, and results come back on a later Step or through a message to ObjPay. Done records
 * each callback as "success code data" in got, so whole sequences can be compared. Orders and
 * Events read the host's call log, which grows across a test unless cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PaymentTests : GameTest
{
	List<string> got = new List<string>();

	/// <summary>
	/// The data argument echoes what was passed with the request, which tells the callbacks apart.
	/// </summary>
	void Done(bool success, int code, int data)
	{
		got.Add(success + " " + code + " " + data);
	}

	static void Phone(int payWay)
	{
		Ui.Root();
		Ui.AlertPrefab();
		Ui.ObjPayPrefab();
		// The plugin id decides both the order call and whether a confirm alert comes first.
		EngineHost.SetDevice("Pay_GetActivePluginID", payWay);
	}

	static List<string> Orders()
	{
		return EngineHost.Calls.FindAll(c => c.method == "Pay_Oder" || c.method == "PayBW").ConvertAll(c => c.ToString());
	}

	static List<string> Events()
	{
		return EngineHost.CallsOf("UMeng_OnEvent").ConvertAll(a => a[0] + "/" + a[1]);
	}

	static void Codes(AbstractPayPlugin plugin, string pairs)
	{
		foreach (string pair in pairs.Split(' '))
		{
			string[] p = pair.Split(':');
			// Each pair is a raw code and its expected mapped code; "x" checks that unknown text
			// falls to 90.
			Assert.Equal(int.Parse(p[1]), plugin.HandleFailedCode(p[0]));
		}
	}

	[Fact]
	public void RmbPaymentConfirmsThenPaysThroughObjPay()
	{
		Phone(5);
		Assert.True(PayConstant.needShowAlert);
		// Plugin 5 needs an alert, so a second request while the first alert is open fails at once
		// with its own data 8, and only the first message is shown.
		PayConstant.PayWithRMB("buy?", 1, Done, 7);
		PayConstant.PayWithRMB("again?", 2, Done, 8);
		Assert.Equal(new[] { "False 0 8" }, got);
		Assert.Equal("buy?", Ui.Alert().txtMsg.text);
		Ui.Click(Ui.Alert().btnConfirm);
		// Confirming creates ObjPay from its prefab, which carries PayScript to receive the device
		// result.
		GameObject objPay = GameObject.FindGameObjectWithTag("ObjPay");
		Assert.Equal("ObjPay", objPay.name);
		Assert.NotNull(objPay.GetComponent<PayScript>());
		Assert.Equal(new[] { "PayBW(01, 1)" }, Orders());
		EngineHost.SetPaying(true);
		// The paid result arrives on the next frame and reports the first request's data 7.
		EngineHost.Step();
		Assert.Equal("True 0 7", got[1]);
		PayConstant.PayWithRMB("buy?", 1, Done, 9);
		// Cancel fails the request without placing an order, so the log still holds one.
		Ui.Click(Ui.Alert().btnCancel);
		Assert.Equal("False 0 9", got[2]);
		Assert.Single(Orders());
	}

	[Fact]
	public void UnpaidAnswerFailsWithThePluginsCode()
	{
		Phone(1);
		Assert.False(PayConstant.needShowAlert);
		// Plugin 1 orders with no alert; the unpaid answer comes a frame later and the plugin maps
		// it to code 10.
		PayConstant.PayWithRMB(null, 6, Done, 3);
		Assert.Equal(new[] { "Pay_Oder(30000818994919, , , )" }, Orders());
		Assert.Empty(got);
		EngineHost.Step();
		Assert.Equal(new[] { "False 10 3" }, got);
	}

	[Fact]
	public void CoinPaymentTakesCoinsOrBuysTheSmallestPackThatCovers()
	{
		Phone(0);
		PayConstant.CoinBank = 5000;
		// With no message and enough coins, the price is taken straight from the bank: 5000 - 3000
		// = 2000.
		PayConstant.PayWithCoin(null, 3000, Done, 1);
		Assert.Equal(2000, PayConstant.CoinBank);
		// 50000 exceeds 2000, so after the spend confirm a second alert offers the 100000 pack;
		// once paid, the bank is 2000 + 100000 - 50000 = 52000.
		PayConstant.PayWithCoin("spend?", 50000, Done, 2);
		Ui.Click(Ui.Alert().btnConfirm);
		Assert.Contains("100000个金币(6元)", Ui.Alert().txtMsg.text);
		Ui.Click(Ui.Alert().btnConfirm);
		EngineHost.SetPaying(true);
		EngineHost.Step();
		Assert.Equal(52000, PayConstant.CoinBank);
		// No pack covers 900000, so the largest, 200000, is offered; unpaid, the request fails and
		// the bank is unchanged.
		PayConstant.PayWithCoin(null, 900000, Done, 3);
		Assert.Contains("200000个金币(10元)", Ui.Alert().txtMsg.text);
		Ui.Click(Ui.Alert().btnConfirm);
		EngineHost.SetPaying(false);
		EngineHost.Step();
		// This request is 8000 short, and the 20000 pack is offered.
		PayConstant.PayWithCoin(null, 60000, Done, 4);
		Assert.Contains("20000个金币(2元)", Ui.Alert().txtMsg.text);
		Ui.Click(Ui.Alert().btnCancel);
		// Cancelling a spend confirm fails the request without taking coins.
		PayConstant.PayWithCoin("spend?", 10, Done, 5);
		Ui.Click(Ui.Alert().btnCancel);
		Assert.Equal(new[] { "True 0 1", "True 0 2", "False 0 3", "False 0 4", "False 0 5" }, got);
		Assert.Equal(52000, PayConstant.CoinBank);
		Assert.Equal(new[] { "Pay_Oder(paypoint, , , )", "Pay_Oder(paypoint, , , )" }, Orders());
	}

	[Fact]
	public void PaymentPicksThePluginThatSendsThePayPointsId()
	{
		string[] names = { "FREE", "MM", "CU", "CT", "CM", "BW", "QIHOO", "ZYF", "Appstore", "KY" };
		string[] ids = { "Pay_Oder(paypoint, , , )", "Pay_Oder(30000818994916, , , )", "Pay_Oder(003, , , )",
			"Pay_Oder(157481, , , )", "Pay_Oder(003, true, , )", "PayBW(01, 2)", "Pay_Oder(1, , , )",
			"Pay_Oder(1, , , )", "Pay_Oder(com.elmetor.drift.item2, , , )", "Pay_Oder(1, , , )" };
		for (int way = 0; way < names.Length; way++)
		{
			EngineHost.SetDevice("Pay_GetActivePluginID", way);
			EngineHost.Calls.Clear();
			// Pay point 2 is sent in each plugin's own id format, and PayWayFormat names that
			// plugin.
			Payment.Pay(2, null, 0);
			Assert.Equal(new[] { ids[way] }, Orders());
			Assert.Equal(names[way], Payment.PayWayFormat);
		}
		EngineHost.SetDevice("Pay_GetActivePluginID", 8);
		// The log is not cleared here, so entry 0 comes from the last loop pass and entry 1 is
		// this order.
		Payment.Pay(12, null, 0);
		Assert.Equal("Pay_Oder(com.elmetor.drift.item4, , , )", Orders()[1]);
	}

	[Fact]
	public void PluginsSortTheirCodes()
	{
		Codes(new PayAnd_MM(), "401:10 0:10 220:30 111:40 110:50 121:60 112:70 999:90 x:90");
		Codes(new PayAnd_CT(), "10:10 -207:30 -300:50 -103:60 -101:70 -202:70 3:90 x:90");
		Codes(new PayAnd_CU(), "3:10 10:90 x:90");
		Codes(new PayAnd_CM(), "3:10 -1:90 x:90");
		Codes(new PayAnd_QIHOO(), "-1:10 3:90 x:90");
		Codes(new PayAnd_ZYF(), "3:10 -1:90 x:90");
		Codes(new PayIOS_Appstore(), "2:10 1:60 3:60 4:40 5:60 0:90 9:90 x:90");
		// MM treats "104" as a failure and both "105" and the empty code as success.
		Assert.False(new PayAnd_MM().HandleSuccessCode("104"));
		Assert.True(new PayAnd_MM().HandleSuccessCode("105"));
		Assert.True(new PayAnd_MM().HandleSuccessCode(""));
	}

	[Fact]
	public void PayScriptHandsTheResultTextToPayment()
	{
		EngineHost.SetDevice("Pay_GetActivePluginID", 2);
		GameObject objPay = new GameObject("ObjPay");
		objPay.AddComponent<PayScript>();
		foreach (string result in new[] { "success", "success#5", "fail#3", "fail" })
		{
			// Each result reaches PayScript as a message, and a number after # is the raw code;
			// plugin 2 keeps 5 on success, maps fail code 3 to 10 and a bare "fail" to 90.
			Payment.Pay(1, (s, c) => got.Add(s + " " + c), 0);
			objPay.SendMessage("onPayResult", result);
		}
		Assert.Equal(new[] { "True 0", "True 5", "False 10", "False 90" }, got);
	}

	[Fact]
	public void PayLogicBuysCarsPaintsLevelsAndCharges()
	{
		Phone(1);
		EngineHost.SetPaying(true);
		PayConstant.CoinBank = 55000;
		// The car, the paint and C03 are paid in coins and drain the 55000 bank to 0; the next
		// four go through the plugin, with a Step for each result.
		PayLogic.BuyCar(RaceConfig.CarDictionary["R8"], Done, 2);
		PayLogic.BuyPaint(new CarPaintInfo(Color.blue, 5000, 0, 0), Done);
		PayLogic.BuyLevel(RaceConfig.LevelDictory2Career["C03"], Done);
		Assert.Equal(0, PayConstant.CoinBank);
		PayLogic.BuyCar(RaceConfig.CarDictionary["FERRARI458"], Done, 5);
		EngineHost.Step();
		PayLogic.BuyPaint(new CarPaintInfo(Color.yellow, 0, 2, 12), Done);
		EngineHost.Step();
		PayLogic.BuyLevel(RaceConfig.LevelDictory2Career["C04"], Done);
		EngineHost.Step();
		PayLogic.BuyCharge(2, Done);
		EngineHost.Step();
		// Charge pack 2 reports 100000 as its data.
		Assert.Equal(new[] { "True 0 2", "True 0 0", "True 0 0", "True 0 5", "True 0 0", "True 0 0", "True 0 100000" }, got);
		Assert.Equal(new[] { "Pay_Oder(30000818994920, , , )", "Pay_Oder(30000818994924, , , )",
			"Pay_Oder(30000818994918, , , )", "Pay_Oder(30000818994916, , , )" }, Orders());
		// Only the coin level unlock and the plugin car purchase send events, and the latter
		// carries the plugin name.
		Assert.Equal(new[] { "LevelUnlockByCoin/C03_Unlock", "Pay/FERRARI458_Buy_MM" }, Events());
	}

	[Fact]
	public void RichPackSellsOnlyWhileBugattiIsLocked()
	{
		Phone(5);
		// The rich pack goes through plugin 5's alert, reports 200000 and sends its own event.
		PayLogic.BuyChargeBig(4, Done);
		Ui.Click(Ui.Alert().btnConfirm);
		EngineHost.SetPaying(true);
		EngineHost.Step();
		Assert.Equal(new[] { "True 0 200000" }, got);
		Assert.Equal(new[] { "PayBW(10, 4)" }, Orders());
		Assert.Equal(new[] { "Pay/Rich_Buy_BW" }, Events());
		PayLogic.UnlockCar(RaceConfig.CarDictionary["BUGATTI"]);
		RaceConfig.IntializeLevels();
		Assert.False(RaceConfig.CarDictionary["BUGATTI"].Locked);
		// Once that car is unlocked the pack is refused with an alert, and Done is not called.
		PayLogic.BuyChargeBig(4, Done);
		Assert.StartsWith("亲，土豪套餐您已经拥有了", Ui.Alert().txtMsg.text);
		Assert.Single(got);
		// The current level index is stored per mode, and career stays at its default 0.
		PayLogic.SetCurrentLevelIndex("quick", 1);
		PayLogic.SetCurrentCarIndex(3);
		Assert.Equal(1, PayLogic.GetCurrentLevelIndex("quick"));
		Assert.Equal(0, PayLogic.GetCurrentLevelIndex("career"));
		Assert.Equal(3, PayLogic.GetCurrentCarIndex());
	}

	[Fact]
	public void IapDialogPaysRestoresAndCloses()
	{
		EventListen2IAP iap = Iap();
		iap.Pay("com.elmetor.drift.item1");
		Assert.Equal("W", Shown(iap));
		iap.ShowResult("failed");
		Assert.Equal("R failed", Shown(iap) + " " + iap.resultMsg.text);
		// Retry places the same order again, which gives two orders of item1.
		iap.OnRetry();
		Assert.Equal("W", Shown(iap));
		iap.ShowSuccess("done");
		Assert.Equal("S done", Shown(iap) + " " + iap.successMsg.text);
		Assert.Equal(2, EngineHost.CallsOf("Pay_Oder").FindAll(a => (string)a[0] == "com.elmetor.drift.item1").Count);
		// Cancel after success destroys the dialog.
		iap.OnCancel();
		Assert.False(iap);
		iap = Iap();
		iap.Restore();
		Assert.Equal("W 恢复我的购买，处理中...", Shown(iap) + " " + iap.waitingMsg.text);
		// Cancel while restoring only hides the dialog; restore places no order, so the count
		// stays at 2.
		iap.OnCancel();
		Assert.True(iap && !iap.gameObject.activeSelf);
		Assert.Equal(2, Orders().Count);
	}

	static EventListen2IAP Iap()
	{
		EventListen2IAP iap = new GameObject("IAP").AddComponent<EventListen2IAP>();
		Transform t = iap.transform;
		iap.dlgWaiting = Ui.Button("Waiting", t);
		iap.dlgResult = Ui.Button("Result", t);
		iap.dlgSuccess = Ui.Button("Success", t);
		iap.waitingMsg = Ui.Label("WaitingMsg", iap.dlgWaiting.transform);
		iap.resultMsg = Ui.Label("ResultMsg", iap.dlgResult.transform);
		iap.successMsg = Ui.Label("SuccessMsg", iap.dlgSuccess.transform);
		return iap;
	}

	static string Shown(EventListen2IAP iap)
	{
		// Joins W, R and S for each active dialog, so "W" means only the waiting dialog is shown.
		return (iap.dlgWaiting.activeSelf ? "W" : "") + (iap.dlgResult.activeSelf ? "R" : "") + (iap.dlgSuccess.activeSelf ? "S" : "");
	}
}
