/*
 * Shows a single shared alert dialog. The static ShowDialog calls load the prefab and reuse any
 * object tagged DialogAlert, or instantiate one under the UI root's camera. They then pass the
 * message, button captions and callbacks to that instance. The static fields hold the UI root and
 * the current dialog between calls. Confirm, cancel and close each destroy the dialog first, then
 * run the matching callback with a null argument.
 */
using UnityEngine;

public class EventListen2DialogAlert : MonoBehaviour
{
    public GameObject btnConfirm;
    public GameObject btnCancel;
    public GameObject btnClose;
    public UILabel txtMsg;
    public UILabel txtBtn1;
    public UILabel txtBtn2;

    private UIEventListener.VoidDelegate onComfirm;
    private UIEventListener.VoidDelegate onCancel;

    private static GameObject uiRoot;
    private static GameObject dialogAlert;

    private static string PREFAB_PATH = "Prefabs/UI/DialogAlert";
    
	void Awake()
    {	
        if (btnConfirm)
        {
            UIEventListener.Get(btnConfirm).onClick = OnDialogConfirmed;
        }
        if (btnCancel)
        {
            UIEventListener.Get(btnCancel).onClick = OnDialogCanceled;
        }
        if (btnClose)
        {
            UIEventListener.Get(btnClose).onClick = OnDialogCanceled;
        }
        // Awake runs inside Instantiate for an active prefab, so this reset comes before
        // SetupDialog stores the real callbacks.
        onCancel = null;
        onComfirm = null;
        // 设置父控件
        uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
    }

    public static void ShowDialog(string msg, UIEventListener.VoidDelegate onConfirm, UIEventListener.VoidDelegate onCancel)
    {
        ShowDialog(msg, null, onConfirm, null, onCancel);
    }
    public static void ShowDialog(string msg, string btn1, UIEventListener.VoidDelegate onConfirm, string btn2, UIEventListener.VoidDelegate onCancel)
    {
        // 设置父控件
        uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
        // 加载prefab
        GameObject prefab = Resources.Load(PREFAB_PATH, typeof(GameObject)) as GameObject;
        // An open dialog is reused: a second call replaces its message and callbacks instead of
        // stacking another dialog.
        dialogAlert = GameObject.FindGameObjectWithTag("DialogAlert");
        if (null == dialogAlert)
	    {
            dialogAlert = (GameObject)Instantiate(prefab);
            dialogAlert.transform.parent = uiRoot.GetComponentInChildren<Camera>().transform;
            dialogAlert.transform.localPosition = new Vector3(0, 0, 0);
            dialogAlert.transform.localScale = new Vector3(1, 1, 1);
            dialogAlert.transform.localEulerAngles = new Vector3(0, 0, 0);
            
            //这里为了防止新添加的提示框层级的与父控件不一致需要预先设置下
            Transform[] children = dialogAlert.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
            {
                // Setting the parent does not change layers, so each child is moved to the root's
                // layer one by one.
                child.gameObject.layer = uiRoot.layer;
            }
        }
        dialogAlert.GetComponent<EventListen2DialogAlert>().SetupDialog(msg, btn1, onConfirm, btn2, onCancel);
    }

    void CloseDialog()
    {
        // DestroyImmediate removes the tagged object at once, so a callback that calls ShowDialog
        // builds a new dialog rather than finding this one.
        DestroyImmediate(gameObject);
        dialogAlert = null;
        onCancel = null;
        onComfirm = null;
    }
	public void OnDialogCanceled(GameObject button)
    {
        // The callback is copied first because CloseDialog clears the field.
        UIEventListener.VoidDelegate temp = onCancel;
        CloseDialog();
        if (temp != null)
        {
            temp(null);
        }
	}
	void OnDialogConfirmed(GameObject button)
    {
        UIEventListener.VoidDelegate temp = onComfirm;
        CloseDialog();
        if (temp != null)
        {
            temp(null);
        }
	}
    void SetupDialog(string msg, string btn1, UIEventListener.VoidDelegate confirm, string btn2, UIEventListener.VoidDelegate cancel)
    {
        txtMsg.text = msg;
        // A null caption keeps the prefab's button text.
        if (btn1 != null)
        {
            txtBtn1.text = btn1;
        }
        if (btn2 != null)
        {
            txtBtn2.text = btn2;
        }
        onComfirm = confirm;
        onCancel = cancel;
    }
    
    public static void ShowDialog2Warning(string msg)
    {
        ShowDialog(msg, null, null);
    }

    public static void ShowDeadDialog()
    {
        string msgString = "您使用的版本未经授权，请下载官方正式版获得更好的体验。\nwww.game.example";
        // The first button quits. The second opens About through the EventListen2Main component on
        // the UI root, which relies on uiRoot having been set by ShowDialog.
        ShowDialog(msgString, "退出游戏", QuitGame, "关于我们", ShowAbout);
    }
    static void QuitGame(GameObject button)
    {
        Application.Quit();
    }
    static void ShowAbout(GameObject button)
    {
        uiRoot.GetComponent<EventListen2Main>().ShowAbout(null);
    }
}
