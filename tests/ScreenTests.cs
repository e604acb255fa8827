/*
 * Checks the screens outside the race: the main screen's start-up, the about view, the alert,
 * dead, quit, help and personal dialogs, and the loading scene. Each test builds the prefabs it
 * needs from empty GameObjects through Ui and EngineHost.Prefab and wires their fields by hand. It
 * then opens them under the UI root's camera and steps a frame so their start-up code runs.
 * Results are read from the components, from PlayerPrefs, and from the host's record of device
 * calls, above all the UMeng_OnEvent calls that Events counts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Counts UMeng_OnEvent calls whose first two arguments match id and label; any further
	/// arguments are ignored.
	/// </summary>
	static int Events(string id, string label)
	{
		return EngineHost.CallsOf("UMeng_OnEvent").FindAll(a => (string)a[0] == id && (string)a[1] == label).Count;
	}

	static Transform Camera(GameObject root)
	{
		// Returns the first Camera under root; windows are expected to be parented to its
		// transform.
		return root.GetComponentInChildren<Camera>().transform;
	}

	// The main scene's UIRoot, its start-up run.
	static EventListen2Main OpenMain()
	{
		// Builds the about prefab as a tree of named children. The QQ label starts as "QQ:" so the
		// test can check whether the about view changed it.
		GameObject root = Ui.Root();
		EventListen2Main main = root.AddComponent<EventListen2Main>();
		main.aboutPrefab = EngineHost.Prefab("Prefabs/UI/About");
		EventListen2About a = main.aboutPrefab.AddComponent<EventListen2About>();
		Transform t = main.aboutPrefab.transform;
		a.btnBack = Ui.Button("BtnBack", t);
		a.btnFeedback = Ui.Button("BtnFeedback", t);
		a.imgLogo = Ui.Button("ImgLogo", t);
		a.labelTitle = Ui.Label("LabelTitle", t);
		a.txtVer = Ui.Label("TxtVer", t);
		a.panelInformation = Ui.Button("PanelInformation", t);
		t = a.panelInformation.transform;
		a.txtQQGroup = Ui.Label("TxtQQGroup", t);
		a.txtWeChat = Ui.Label("TxtWeChat", t);
		a.txtSinaWeibo = Ui.Label("TxtSinaWeibo", t);
		a.txtTXWeibo = Ui.Label("TxtTXWeibo", t);
		a.txtContact = Ui.Label("TxtContact", t);
		a.txtHomepage = Ui.Label("TxtHomepage", t);
		a.txtQQGroup.text = "QQ:";
		// One frame lets the main screen run its start-up code.
		EngineHost.Step();
		return main;
	}

	static EventListen2About OpenAbout(EventListen2Main main)
	{
		// Calls ShowAbout with a null sender, as a click without one would; the following frame
		// lets the new view start.
		main.ShowAbout(null);
		EngineHost.Step();
		return main.GetComponentInChildren<EventListen2About>();
	}

	// The host opening a prefab under the UI root's camera.
	static T Open<T>(GameObject prefab) where T : Component
	{
		// Parents the clone to the camera of the object tagged UIRoot, then runs one frame of
		// start-up. The component returned belongs to the clone, not the prefab.
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = Camera(GameObject.FindGameObjectWithTag("UIRoot"));
		EngineHost.Step();
		return go.GetComponent<T>();
	}

	static string DemoDate(int days)
	{
		// Builds today plus days as year, month and day joined by underscores, with no zero
		// padding. A positive days gives a date still ahead; a negative one gives a date already
		// passed.
		System.DateTime d = System.DateTime.Now.AddDays(days);
		return d.Year + "_" + d.Month + "_" + d.Day;
	}

	[Fact]
	public void MainStartsUpOnceAndShowsAboutUnderCamera()
	{
		GameSettings.MusicSwitch = 1;
		// At start-up the saved music_switch of 0 overrides the in-memory 1.
		PlayerPrefs.SetInt("music_switch", 0);
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_1");
		EngineHost.SetConfigParam("switch_demo#MM_1", DemoDate(2));
		EventListen2Main main = OpenMain();
		Assert.Equal(0, GameSettings.MusicSwitch);
		Assert.True(Constant.isDemo);
		EventListen2About about = OpenAbout(main);
		Assert.Same(Camera(main.gameObject), about.transform.parent);

		// With the channel's demo date passed, reopening leaves demo mode off. The start-up events
		// are expected once each, even though the main screen started twice.
		EngineHost.SetConfigParam("switch_demo#MM_1", DemoDate(-2));
		Object.DestroyImmediate(main.gameObject);
		OpenMain();
		Assert.False(Constant.isDemo);
		Assert.Equal(1, Events("Step", "00-Start"));
		Assert.Equal(1, Events("Step", "01-Idle"));
	}

	[Fact]
	public void AboutShowsVersionAndContactsFeedbackAndBack()
	{
		EngineHost.SetDevice("GetVersionName", "2.1.07");
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_1");
		EngineHost.SetConfigParam("switch_demo#MM_1", DemoDate(2));
		EventListen2Main main = OpenMain();
		EventListen2About about = OpenAbout(main);
		// In demo mode on this channel, the about view shows the version and the demo title. It
		// fills in the contacts panel and hides the homepage line.
		Assert.Equal("2.1.07", about.txtVer.text);
		Assert.Equal("试玩版", about.labelTitle.text);
		Assert.True(about.panelInformation.activeSelf);
		Assert.Equal("QQ:100000001", about.txtQQGroup.text);
		Assert.False(about.txtHomepage.gameObject.activeSelf);
		Ui.Click(about.btnFeedback);
		Assert.Single(EngineHost.CallsOf("UMeng_ShowFeedBack"));
		Ui.Click(about.btnBack);
		// Back destroys the view, so Unity's null check on it is false. The About visit event is
		// sent once even though the view opened twice.
		Assert.False(about);
		OpenAbout(main);
		Assert.Equal(1, Events("Visit", "About"));
	}

	[Fact]
	public void AboutOnUCChannelHidesContactsAndFastLogoTapsShowChannel()
	{
		EngineHost.SetDevice("GetVersionName", "2.1.07");
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_2200018292");
		EventListen2About about = OpenAbout(OpenMain());
		// On this channel the contacts panel is hidden and the QQ label is left as it was.
		Assert.False(about.panelInformation.activeSelf);
		Assert.Equal("QQ:", about.txtQQGroup.text);
		Assert.NotEqual("试玩版", about.labelTitle.text);
		for (int i = 0; i < 10; i++) Ui.Click(about.imgLogo);
		// The 550 ms pause splits the taps into two runs. Ten quick taps leave the version shown,
		// and the eleventh tap of the second run shows the channel id instead.
		System.Threading.Thread.Sleep(550);
		for (int i = 0; i < 10; i++) Ui.Click(about.imgLogo);
		Assert.Equal("2.1.07", about.txtVer.text);
		Ui.Click(about.imgLogo);
		Assert.Equal("MM_2200018292", about.txtVer.text);
	}

	[Fact]
	public void AlertReusesTheOpenOneAndClosesBeforeItsCallback()
	{
		GameObject root = Ui.Root();
		// The root's layer 9 is expected to be copied to the alert's buttons.
		root.layer = 9;
		Ui.AlertPrefab();
		List<string> got = new List<string>();
		// Each callback records whether it got a null sender and whether the alert was already
		// gone when it ran. The expected results show the alert closing before the callback, and
		// both Cancel and Close calling the no callback.
		UIEventListener.VoidDelegate ok = b => got.Add("ok" + (b == null) + (Ui.Alert() == null));
		UIEventListener.VoidDelegate no = b => got.Add("no" + (b == null) + (Ui.Alert() == null));
		EventListen2DialogAlert.ShowDialog("a", "Buy", null, null, null);
		EventListen2DialogAlert alert = Ui.Alert();
		Assert.Same(Camera(root), alert.transform.parent);
		Assert.Equal(9, alert.btnConfirm.layer);
		Assert.Equal("Buy", alert.txtBtn1.text);
		Assert.Equal("取消", alert.txtBtn2.text);
		// The second call reuses the open alert and replaces its message, so only one tagged alert
		// exists.
		EventListen2DialogAlert.ShowDialog("b", ok, no);
		Assert.Same(alert, Ui.Alert());
		Assert.Single(GameObject.FindGameObjectsWithTag("DialogAlert"));
		Assert.Equal("b", alert.txtMsg.text);
		Ui.Click(alert.btnConfirm);
		EventListen2DialogAlert.ShowDialog("c", ok, no);
		Ui.Click(Ui.Alert().btnCancel);
		EventListen2DialogAlert.ShowDialog("d", ok, no);
		Ui.Click(Ui.Alert().btnClose);
		Assert.Equal(new[] { "okTrueTrue", "noTrueTrue", "noTrueTrue" }, got);

		// A warning alert closes on both Confirm and Cancel.
		EventListen2DialogAlert.ShowDialog2Warning("w");
		Ui.Click(Ui.Alert().btnConfirm);
		Assert.Null(Ui.Alert());
		EventListen2DialogAlert.ShowDialog2Warning("w");
		Ui.Click(Ui.Alert().btnCancel);
		Assert.Null(Ui.Alert());
	}

	[Fact]
	public void DeadDialogQuitsOrOpensAbout()
	{
		EngineHost.SetDevice("Pay_GetUMengMainChannelID", "MM_1");
		EventListen2Main main = OpenMain();
		Ui.AlertPrefab();
		EventListen2DialogAlert.ShowDeadDialog();
		// Cancel on the dead dialog closes it and opens the about view under the main screen;
		// Confirm quits.
		Ui.Click(Ui.Alert().btnCancel);
		Assert.Null(Ui.Alert());
		Assert.NotNull(main.GetComponentInChildren<EventListen2About>());
		Assert.False(EngineHost.QuitCalled);
		EventListen2DialogAlert.ShowDeadDialog();
		Ui.Click(Ui.Alert().btnConfirm);
		Assert.True(EngineHost.QuitCalled);
	}

	[Fact]
	public void QuitConfirmSavesNormalQuitAndQuitsCloseAndCancelDestroy()
	{
		Ui.Root();
		GameObject prefab = EngineHost.Prefab("Prefabs/UI/DialogQuit");
		EventListen2DialogQuit q = prefab.AddComponent<EventListen2DialogQuit>();
		q.btnClose = Ui.Button("BtnClose", prefab.transform);
		q.btnConfirm = Ui.Button("BtnConfirm", prefab.transform);
		q.btnCancel = Ui.Button("BtnCancel", prefab.transform);
		q = Open<EventListen2DialogQuit>(prefab);
		// Close and Cancel destroy the dialog without quitting. Confirm saves normal_quit as 1,
		// sends the Exit visit event and quits.
		Ui.Click(q.btnClose);
		Assert.False(q);
		q = Open<EventListen2DialogQuit>(prefab);
		Ui.Click(q.btnCancel);
		Assert.False(q);
		Assert.False(EngineHost.QuitCalled);
		q = Open<EventListen2DialogQuit>(prefab);
		Ui.Click(q.btnConfirm);
		Assert.Equal(1, PlayerPrefs.GetInt("normal_quit", 0));
		Assert.True(EngineHost.QuitCalled);
		Assert.Equal(1, Events("Visit", "Exit"));
	}

	[Fact]
	public void HelpBackDestroysAndFirstVisitIsSentOnce()
	{
		Ui.Root();
		GameObject prefab = EngineHost.Prefab("Prefabs/UI/Help");
		prefab.AddComponent<EventListen2Help>().btnBack = Ui.Button("BtnBack", prefab.transform);
		EventListen2Help help = Open<EventListen2Help>(prefab);
		// Back destroys the help view; opening it again does not repeat the Help visit event.
		Ui.Click(help.btnBack);
		Assert.False(help);
		Open<EventListen2Help>(prefab);
		Assert.Equal(1, Events("Visit", "Help"));
	}

	[Fact]
	public void PersonalViewSavesSelectedIconAndReportsChangesOnBack()
	{
		Ui.Root();
		GameObject prefab = EngineHost.Prefab("Prefabs/UI/ViewPersonal");
		prefab.tag = "ViewPersonal";
		prefab.AddComponent<EventListen2ViewPersonal>().btnBack = Ui.Button("BtnBack", prefab.transform);
		foreach (string head in new[] { "head_u_02", "head_u_03" })
		{
			// Each icon is a toggle with an IconSelect and a child sprite named after the head it
			// selects.
			GameObject icon = Ui.Button(head, prefab.transform);
			icon.AddComponent<UIToggle>();
			icon.AddComponent<IconSelect>().itemIcon = icon;
			Ui.Button("Sprite", icon.transform).AddComponent<UISprite>().spriteName = head;
		}
		// Opens the view and saves a hero name if one is given. It then sets one icon's toggle,
		// fires its change, goes back and checks that the view is gone.
		System.Action<string, bool, string> pick = (head, on, name) =>
		{
			EventListen2ViewPersonal view = Open<EventListen2ViewPersonal>(prefab);
			if (name != null) PlayerPrefs.SetString("hero_name", name);
			IconSelect icon = System.Array.Find(view.GetComponentsInChildren<IconSelect>(), i => i.name == head);
			icon.GetComponent<UIToggle>().value = on;
			icon.OnChange();
			Ui.Click(view.btnBack);
			Assert.False(view);
		};
		// Turning an icon off saves nothing and sends a single event, while turning one on saves
		// it as hero_icon. Picking head_u_03 twice with two names still counts each head and the
		// Head, Name and Person visits once.
		pick("head_u_02", false, null);
		Assert.False(PlayerPrefs.HasKey("hero_icon"));
		Assert.Equal(1, EngineHost.CallsOf("UMeng_OnEvent").Count);
		pick("head_u_02", true, null);
		Assert.Equal("head_u_02", PlayerPrefs.GetString("hero_icon"));
		pick("head_u_03", true, "Ann");
		pick("head_u_03", true, "Bob");
		Assert.Equal(1, Events("Head", "head_u_02"));
		Assert.Equal(1, Events("Head", "head_u_03"));
		Assert.Equal(1, Events("Visit", "Head"));
		Assert.Equal(1, Events("Visit", "Name"));
		Assert.Equal(1, Events("Visit", "Person"));
	}

	[Fact]
	public void LoadingSceneLoadsTheSceneAsked()
	{
		EngineHost.AddScene("LoadingScene", () => new GameObject("Loading").AddComponent<EventListen2Loading>());
		EngineHost.AddScene("CarSelScene", () => { });
		// The call goes to the loading scene first and reaches the target scene on the next frame.
		// The first argument is kept as the last scene name.
		Constant.LoadLevelByLoading("MapSelScene", "CarSelScene");
		Assert.Equal("LoadingScene", Application.loadedLevelName);
		EngineHost.Step();
		Assert.Equal("CarSelScene", Application.loadedLevelName);
		Assert.Equal("MapSelScene", Constant.SceneNameLast);
	}
}
