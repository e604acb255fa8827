/*
 * Quit confirmation dialog: close and cancel destroy it, and confirm records a normal quit and
 * exits the application.
 */
using UnityEngine;

public class EventListen2DialogQuit : MonoBehaviour
{
    public GameObject btnClose;
    public GameObject btnConfirm;
    public GameObject btnCancel;

    void Awake()
    {
        if (btnClose)
        {
            UIEventListener.Get(btnClose).onClick = CloseDialog;
        }
        if (btnConfirm)
        {
            UIEventListener.Get(btnConfirm).onClick = Confirm;
        }
        if (btnCancel)
        {
            UIEventListener.Get(btnCancel).onClick = CloseDialog;
        }
    }
	void Start()
	{
	    //检查是否第一次退出
        Constant.CheckFirstExitView();
	}
    void CloseDialog(GameObject button)
    {
        DestroyImmediate(gameObject);
    }
    
    void Confirm(GameObject button)
    {
		// Set before Application.Quit so the flag is stored before exit.
		PlayerPrefs.SetInt("normal_quit", 1);

		Application.Quit();
    }
}
