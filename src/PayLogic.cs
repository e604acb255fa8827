/*
 * Turns purchases of cars, paints, levels and coin packs into coin or real-money payments through
 * PayConstant, and reads and writes car lock state and the current level and car indexes in
 * PlayerPrefs. Each Buy method takes the coin path when the item's coin price is above zero and
 * the real-money path otherwise. The prompt text stays null unless PayConstant.needShowAlert is
 * set. The callback is passed through untouched.
 */
using UnityEngine;

public class PayLogic {

	public PayLogic(){
	}
	
	/// <summary>
	/// A MoneyCoin of zero or less sends the car to the real-money path with its PayPointNum;
	/// showIndex is forwarded as given to either payment call.
	/// </summary>
	public static void BuyCar(CarInfo info, PayConstant.PayDelegate callback, int showIndex){
		int price = info.MoneyCoin;
		string text = null;
		if(info.MoneyCoin > 0){
			if(PayConstant.needShowAlert){
				text = "购买"+ info.NameCN + " " + info.NameEN + "需花费[ffee64]" + info.MoneyCoin + "金币[-]，确定购买吗？";
			}
			PayConstant.PayWithCoin(text, info.MoneyCoin, callback, showIndex);
		}else{
			if(PayConstant.needShowAlert){
				text = "解锁 " + info.NameCN + " " + info.NameEN + "，购买仅需[ffee64]" + info.MoneyRMB + "元[-]，请点击确定按钮继续";
			}
			// Only the real-money path records an analytics event, labelled with the car's
			// NameObj, "_Buy_" and PayConstant.payWayStr.
			PlatformUtil.OnEvent("Pay", info.NameObj +"_Buy_" + PayConstant.payWayStr);
			PayConstant.PayWithRMB(text, info.PayPointNum, callback, showIndex);
		}
	}

	public static void BuyPaint(CarPaintInfo selectCarPaint, PayConstant.PayDelegate callback){
		string text = null;
		// Same MoneyCoin split as BuyCar, with 0 passed as the last payment argument in both
		// paths.
		if(selectCarPaint.MoneyCoin > 0){
			if(PayConstant.needShowAlert){
				text = "购买此车漆需花费[ffee64]"+ selectCarPaint.MoneyCoin +"金币[-]，确定购买吗？";
			}
			PayConstant.PayWithCoin(text, selectCarPaint.MoneyCoin, callback, 0);
        }else{
			if(PayConstant.needShowAlert){
				text = "购买此车漆需花费[ffee64]"+ selectCarPaint.MoneyRMB +"元[-]，请点击确定按钮继续";
			}
			PayConstant.PayWithRMB(text, selectCarPaint.PayPointNUm, callback, 0);
		}
	}

	public static void BuyLevel(LevelInfo info, PayConstant.PayDelegate callback){
		string text = null;
		if(info.MoneyCoin > 0){
			// The event is logged before the payment starts, so it is recorded even if the payment
			// does not go through.
			PlatformUtil.OnEvent("LevelUnlockByCoin", info.Id + "_Unlock");
			if(PayConstant.needShowAlert){
				text = "解锁需花费[ffee64]" + info.MoneyCoin +"金币[-]，确定购买吗？";
			}
			PayConstant.PayWithCoin(text, info.MoneyCoin, callback, 0);
		}else{
			if(PayConstant.needShowAlert){
				text = "一次解锁所有关卡，关卡全部开放，购买仅需[ffee64]" + info.MoneyRMB + "元[-]，请点击确定按钮继续";
			}
			// The real-money unlock always uses pay point 5, whatever level is passed; info only
			// supplies the price shown.
			PayConstant.PayWithRMB(text, 5, callback, 0);
		}
	}

	public static void BuyCharge(int payPoint, PayConstant.PayDelegate callback){
		// payPoint is 1-based: pay point 1 reads PayConstant.charges[0], so it must lie between 1
		// and the number of charges or the index throws. The pack's coin count goes where other
		// methods pass a show index.
		int chargeIndex = payPoint - 1;
		PayConstant.ChargeInfo chargeInfo = PayConstant.charges[chargeIndex];
		string text = null;
		if(PayConstant.needShowAlert){
			text = "金币[ffee64]" + chargeInfo.coins +"[-]，购买仅需[ffee64]"+ chargeInfo.rmb +"[-]元，请点击确定按钮继续";
		}
		PayConstant.PayWithRMB(text, payPoint, callback, chargeInfo.coins);
	}

	public static void BuyChargeBig(int payPoint, PayConstant.PayDelegate callback){
		string carName = "BUGATTI";
		int chargeIndex = payPoint - 1;
		PayConstant.ChargeInfo chargeInfo = PayConstant.charges[chargeIndex];
		// The pack is offered only while the BUGATTI entry, which must exist in
		// RaceConfig.CarDictionary, is still locked. Payment uses pay point 4, while price and
		// coins come from charges[payPoint - 1].
		if(RaceConfig.CarDictionary[carName].Locked){
			string text = null;
			if(PayConstant.needShowAlert){
				text = "土豪套餐含终极车辆布加迪并送价值10元的金币20万，购买仅需[ffee64]"+ chargeInfo.rmb +"[-]元，请点击确定按钮继续";
			}
			PayConstant.PayWithRMB(text, 4, callback, chargeInfo.coins);
			PlatformUtil.OnEvent("Pay", "Rich_Buy_"+PayConstant.payWayStr);
		}else{
			// An already unlocked car only gets a warning dialog; no payment or event happens.
			EventListen2DialogAlert.ShowDialog2Warning("亲，土豪套餐您已经拥有了，不需再买了哦～ 您可使用终极跑车布加迪参加比赛啦，快去吧～");
		}
	}

	public static void UnlockCar(CarInfo info){
		// Updates the in-memory flag and persists 1 under the car's lock key; LockStateOfCar reads
		// the same key and returns 0 for a car never unlocked here.
		info.Locked = false;
		PlayerPrefs.SetInt(Constant.GetKeyCarLocked(info.NameObj), 1);
	}

	public static int LockStateOfCar(string name){
		return PlayerPrefs.GetInt(Constant.GetKeyCarLocked(name), 0);
	}

	public static int GetCurrentLevelIndex(string raceMode){
		// PlayerPrefs.GetInt returns 0 for a missing key, so a mode with no saved index starts at
		// 0.
		return PlayerPrefs.GetInt(Constant.GetKeyLevelIndex(raceMode));
	}

	public static void SetCurrentLevelIndex(string raceMode, int levelIndex){
		PlayerPrefs.SetInt(Constant.GetKeyLevelIndex(raceMode), levelIndex);
	}

	public static int GetCurrentCarIndex(){
		// The "car_index" key is shared with SetCurrentCarIndex, so one car index is kept for all
		// modes.
		return PlayerPrefs.GetInt("car_index", 0);
	}

	public static void SetCurrentCarIndex(int carIndex){
		PlayerPrefs.SetInt("car_index", carIndex);
	}
}
