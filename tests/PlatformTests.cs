/*
 * Checks device queries, the online demo switch and the once-only analytics events against the
 * engine host's fake device, config params and call log. Each Check call sends its events at most
 * once, tracked through PlayerPrefs, so calling checks twice shows what is held back. Sent returns
 * the events as "key/value" in call order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	static List<string> Sent()
	{
		return EngineHost.CallsOf("UMeng_OnEvent").ConvertAll(a => a[0] + "/" + a[1]);
	}

	static string Day(int days)
	{
		// Builds the date text the demo switch parses, year_month_day without zero padding, offset
		// from today.
		System.DateTime d = System.DateTime.Now.AddDays(days);
		return d.Year + "_" + d.Month + "_" + d.Day;
	}

	[Fact]
	public void DeviceInfoComesFromThePhone()
	{
		// With no device values set, the defaults are "Hero" and "1.0.00".
		Assert.Equal("Hero", PlatformUtil.GetDefaultHeroName());
		Assert.Equal("1.0.00", PlatformUtil.GetVersionName());
		EngineHost.SetDevice("GetModel", "GT-I9300");
		EngineHost.SetDevice("GetVersionName", "2.0.01");
		EngineHost.SetDevice("GetIMSI", "460001234567890");
		EngineHost.SetDevice("Pay_GetUMengChannelID", "CH_7");
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_2200018292");
		EngineHost.SetDevice("Pay_GetActivePluginID", 3);
		EngineHost.SetConfigParam("gift#MM_2200018292", "on");
		Assert.Equal("GT-I9300", PlatformUtil.GetModel());
		// The phone model becomes the default hero name; "Nexus 4 LTE" is shortened to "Nexus ..",
		// while the 8-character "GT-I9300" is kept whole.
		Assert.Equal("GT-I9300", PlatformUtil.GetDefaultHeroName());
		Assert.Equal("2.0.01", PlatformUtil.GetVersionName());
		Assert.Equal("460001234567890", PlatformUtil.GetIMSI());
		Assert.Equal("CH_7", PlatformUtil.GetChannelId());
		Assert.Equal("MM_2200018292", PlatformUtil.GetMainChannelId());
		Assert.Equal(3, PlatformUtil.GetPayWay());
		// With true, "#" and the main channel id are appended to the key, so only
		// "gift#MM_2200018292" matches; the bare key is unset and gives null.
		Assert.Equal("on", PlatformUtil.GetConfigParams("gift", true));
		Assert.Null(PlatformUtil.GetConfigParams("gift", false));
		// The channel check needs that exact main channel value, so another MM id, or the same
		// digits without "MM_", fails.
		Assert.True(PlatformUtil.IsUCChannel());
		EngineHost.SetDevice("GetModel", "Nexus 4 LTE");
		Assert.Equal("Nexus ..", PlatformUtil.GetDefaultHeroName());
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_2200000001");
		Assert.False(PlatformUtil.IsUCChannel());
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "2200018292");
		Assert.False(PlatformUtil.IsUCChannel());
	}

	[Fact]
	public void DemoTimeIsReadOnlineAndHoldsUntilItsDay()
	{
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_1");
		// No demo param gives null, and CheckDemoTime then clears isDemo.
		Assert.Null(PlatformUtil.GetOnlineDemoTime());
		Constant.isDemo = true;
		Constant.CheckDemoTime();
		Assert.False(Constant.isDemo);
		EngineHost.SetConfigParam("switch_demo#MM_1", "2031_7_9");
		Assert.Equal(new System.DateTime(2031, 7, 9), PlatformUtil.GetOnlineDemoTime());
		// A missing part or a non-number makes the date null.
		foreach (string bad in new[] { "2031_07", "2031_x_9" })
		{
			EngineHost.SetConfigParam("switch_demo#MM_1", bad);
			Assert.Null(PlatformUtil.GetOnlineDemoTime());
		}
		// A day still ahead keeps demo on, and a day already past turns it off.
		EngineHost.SetConfigParam("switch_demo#MM_1", Day(3));
		Constant.CheckDemoTime();
		Assert.True(Constant.isDemo);
		EngineHost.SetConfigParam("switch_demo#MM_1", Day(-1));
		Constant.CheckDemoTime();
		Assert.False(Constant.isDemo);
	}

	[Fact]
	public void EachFirstEventIsSentOnce()
	{
		PlayerPrefs.SetString(Constant.KEY_HERO_ICON, "head_u_02");
		PlayerPrefs.SetString(Constant.KEY_HERO_NAME, "Bob");
		System.Action[] checks = {
			Constant.CheckFirstLaunch, Constant.CheckFirstColor, Constant.CheckFirstMainView,
			Constant.CheckFirstAboutView, Constant.CheckFirstHelpView, Constant.CheckFirstExitView,
			Constant.CheckFirstSettingView, Constant.CheckFirstClickMap, Constant.CheckFirstIntoMap,
			Constant.CheckFirstClickCar, Constant.CheckFirstIntoCar, Constant.CheckFirstGarageView,
			Constant.CheckFirstPersonalView, Constant.CheckFirstStoreView, Constant.CheckFirstClickCarUp,
			Constant.CheckFirstIntoCarUp, Constant.CheckFirstIntoRaceAfterAnim, Constant.CheckFirstIntoGuide,
			Constant.CheckFirstClickGuide, Constant.CheckFirstEndGuide, Constant.CheckFirstUseN2O,
			Constant.CheckFirstEndRace, () => Constant.CheckFirstPersonalChange("Hero", "head_u_01") };
		// Each check runs twice, yet its events appear once; the personal change sends a Visit and
		// Head pair for both icon and name, because the stored values differ from the ones passed.
		foreach (System.Action check in checks)
		{
			check();
			check();
		}
		Assert.Equal(new[] { "Step/00-Start", "Visit/Color", "Step/01-Idle", "Visit/About", "Visit/Help",
			"Visit/Exit", "Visit/Setup", "Step/02-Click_Scene", "Step/03-Into_Scene", "Step/04-Into_Scene_00",
			"Step/05-Click_Car", "Step/06-Into_Car", "Step/07-Into_Car_00", "Visit/Garage", "Visit/Person",
			"Visit/Shop", "Step/08-Click_CarUp", "Step/09-Into_CarUp", "Step/13-Into_Race", "Step/14-Into_Guide",
			"Step/15-Click_Guide", "Step/16-End_Guide", "Visit/N2", "Step/17-End_Race",
			"Visit/Head", "Head/head_u_02", "Visit/Name", "Head/head_u_02" }, Sent());
	}

	[Fact]
	public void IntoRaceMarksTheLevelAndTheMode()
	{
		PayLogic.SetCurrentLevelIndex("career", 1);
		// Level index 1 is reported as Race_2.
		Constant.CheckFirstClickStart();
		Constant.CheckFirstIntoRaceBeforeAnim();
		// The first entry writes -1 and sends Into and RaceMode events; the second writes -2 and
		// sends only Play.
		Assert.Equal(-1, PlayerPrefs.GetInt(Constant.GetKeyLevelFirst("career", 1)));
		Constant.CheckFirstIntoRaceBeforeAnim();
		Assert.Equal(-2, PlayerPrefs.GetInt(Constant.GetKeyLevelFirst("career", 1)));
		RaceConfig.raceMode = "quick";
		// Quick mode uses its own index, still 0, so it reports Race_1 and RaceMode2.
		Constant.CheckFirstIntoRaceBeforeAnim();
		Assert.Equal(new[] { "Step/10-Click_Start", "Step/11-Into_Start", "Step/12-Into_Start_00",
			"Pass/Race_2_Play", "Pass/Race_2_Into", "Visit/RaceMode1", "Pass/Race_2_Play",
			"Pass/Race_1_Play", "Pass/Race_1_Into", "Visit/RaceMode2" }, Sent());
	}

	[Fact]
	public void FirstCoinBuyCountsOnlyAPaidChargePack()
	{
		// Pay point 4 sends nothing even on success, and failures send nothing under either
		// plugin.
		Constant.CheckFirstPay(4, "success");
		Constant.CheckFirstPay(1, "fail#3");
		EngineHost.SetDevice("Pay_GetActivePluginID", 1);
		Constant.CheckFirstPay(2, "fail#401");
		Assert.Empty(Sent());
		Constant.CheckFirstPay(3, "fail#3");
		// A successful pay point 1 sends CoinBuy once; deleting the first-buy key lets it be sent
		// again.
		Constant.CheckFirstPay(1, "success");
		Assert.Equal(new[] { "Visit/CoinBuy" }, Sent());
		PlayerPrefs.DeleteKey(Constant.KEY_IS_FIRST_COIN_BUY);
		EngineHost.SetDevice("Pay_GetActivePluginID", 0);
		Constant.CheckFirstPay(1, "success#1");
		Assert.Equal(2, Sent().Count);
	}

	[Fact]
	public void PassEventsAreSentOncePerLevelCupAndMode()
	{
		LevelInfo level = RaceConfig.LevelDictory2Career["C03"];
		// A stored play count of 4 adds a Race_3_4 event after the first pass.
		PlayerPrefs.SetInt(Constant.GetKeyLevelPlayCount("C03"), 4);
		foreach (string cup in new[] { "silver", "silver", "gold", "none" })
		{
			// Silver is sent once, gold follows as Cup1, and "none" sends nothing.
			Constant.CheckFirstPassRace(level, cup);
		}
		int career = RaceConfig.LevelShowList2Career.Count, quick = RaceConfig.LevelShowList2Quick.Count;
		// One short of the career count sends nothing; the full count sends Race_98 once, quick
		// sends Race_99, Race_00 follows once both are done, and repeats send nothing.
		Constant.CheckFirstPassRaceCareerAll(career - 1);
		Constant.CheckFirstPassRaceCareerAll(career);
		Constant.CheckFirstPassRaceQuickAll(quick);
		Constant.CheckFirstPassRaceCareerAll(career);
		Constant.CheckFirstPassRaceQuickAll(quick);
		Assert.Equal(new[] { "Pass/Race_3_Pass", "Pass/Race_3_4", "Pass/Race_3_Cup2", "Pass/Race_3_Cup1",
			"Pass/Race_98_PASS", "Pass/Race_99_PASS", "Pass/Race_00_PASS" }, Sent());
	}
}
