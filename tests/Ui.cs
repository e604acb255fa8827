/*
 * Builds the UI objects that tests open. These are a root tagged UIRoot with a child camera, empty
 * named GameObjects used as buttons, labels on them, and prefabs registered through
 * EngineHost.Prefab for the alert and pay dialogs. Click fires a button's onClick directly, and
 * Alert finds the open alert by its tag.
 */
using UnityEngine;

/// <summary>
/// The UI GameObjects that the scenes and prefabs hold, as the host would load them.
/// </summary>
public static class Ui
{
	public static GameObject Root()
	{
		GameObject root = new GameObject("UIRoot");
		root.tag = "UIRoot";
		// The alert test replaces this with layer 9 and expects that layer on the alert's buttons.
		root.layer = 5;
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<Camera>();
		camera.transform.parent = root.transform;
		return root;
	}

	public static GameObject Button(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static UILabel Label(string name, Transform parent)
	{
		return Button(name, parent).AddComponent<UILabel>();
	}

	public static void Click(GameObject btn)
	{
		// Calls the listener's onClick with the button as sender, with no input frame in between.
		UIEventListener.Get(btn).onClick(btn);
	}

	public static void AlertPrefab()
	{
		GameObject prefab = EngineHost.Prefab("Prefabs/UI/DialogAlert");
		prefab.tag = "DialogAlert";
		EventListen2DialogAlert alert = prefab.AddComponent<EventListen2DialogAlert>();
		alert.btnConfirm = Button("BtnConfirm", prefab.transform);
		alert.btnCancel = Button("BtnCancel", prefab.transform);
		alert.btnClose = Button("BtnClose", prefab.transform);
		alert.txtMsg = Label("TxtMsg", prefab.transform);
		alert.txtBtn1 = Label("TxtBtn1", alert.btnConfirm.transform);
		alert.txtBtn2 = Label("TxtBtn2", alert.btnCancel.transform);
		// Default captions, so a test can tell a caption passed to ShowDialog apart from the
		// default.
		alert.txtBtn1.text = "确定";
		alert.txtBtn2.text = "取消";
	}

	public static EventListen2DialogAlert Alert()
	{
		GameObject go = GameObject.FindGameObjectWithTag("DialogAlert");
		// Returns null when no object tagged DialogAlert is open.
		return go == null ? null : go.GetComponent<EventListen2DialogAlert>();
	}

	public static void ObjPayPrefab()
	{
		GameObject prefab = EngineHost.Prefab("Prefabs/UI/ObjPay");
		prefab.tag = "ObjPay";
		prefab.AddComponent<PayScript>();
	}
}
