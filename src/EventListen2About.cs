/*
 * Builds the About screen. Awake wires the back, feedback, logo and homepage clicks. Start fills
 * in the version label, sets the title in demo builds, and fills the contact labels, or on the UC
 * channel hides the whole information panel instead. The logo is a hidden trigger: rapid repeated
 * taps replace the version text with the pay channel. Back destroys the screen's own game object.
 */
using UnityEngine;
using System;

public class EventListen2About : MonoBehaviour
{
    public GameObject btnBack;
    public GameObject btnFeedback;
    public GameObject imgLogo;
    public UILabel labelTitle;
    public GameObject panelInformation;
    public UILabel txtVer;
    public UILabel txtQQGroup;
    public UILabel txtWeChat;
    public UILabel txtSinaWeibo;
    public UILabel txtTXWeibo;
    public UILabel txtContact;
    public UILabel txtHomepage;
    void Awake()
    {
        if (btnBack)
        {
            UIEventListener.Get(btnBack).onClick = Back;
        }
        if (btnFeedback)
        {
            UIEventListener.Get(btnFeedback).onClick = Feedback;
        }
        if (imgLogo)
        {
            UIEventListener.Get(imgLogo).onClick = ShowHint;
        }
        if (txtHomepage)
        {
            UIEventListener.Get(txtHomepage.gameObject).onClick = OpenURL;
        }
    }
	// Use this for initialization
    void Start()
    {
        if (Constant.isDemo)
        {
            labelTitle.text = "试玩版";
        }
        if (txtVer != null)
        {
            txtVer.text = PlatformUtil.GetVersionName();
        }
        if (PlatformUtil.IsUCChannel())
        {
            panelInformation.SetActive(false);
        }
        else
        {
            if (txtQQGroup != null)
            {
                // Contact values are appended, so each label keeps its prefab text as a prefix.
                txtQQGroup.text += "100000001";
            }
            if (txtWeChat != null)
            {
                txtWeChat.text += "@示例游戏";
            }
            if (txtSinaWeibo != null)
            {
                txtSinaWeibo.text += "@示例游戏";
            }
            if (txtTXWeibo != null)
            {
                txtTXWeibo.text += "@示例游戏";
            }
            if (txtContact != null)
            {
                txtContact.text += "100000002";
            }
            if (txtHomepage != null)
            {
                txtHomepage.text += "[ffee64]www.game.example[-]";
            }
        }
        
        Constant.CheckFirstAboutView();

        // The homepage label is hidden after being filled, on every channel.
        txtHomepage.gameObject.SetActive(false);
    }

    void Feedback(GameObject button)
    {
        PlatformUtil.ShowFeedBack();
    }
    /// <summary>
    /// Click timestamps are in milliseconds since year one, taken from DateTime ticks; only the
    /// differences between them matter.
    /// </summary>
    double lastClickTime = 0,clickTime = 0;
    int clickCount = 0;
    void ShowHint(GameObject button)
    {
        DateTime nowTime = DateTime.Now;
        clickTime = new TimeSpan(nowTime.Ticks).TotalMilliseconds; 
        // A tap within 500 ms of the previous one extends the streak, and a slower tap restarts it
        // at zero. Example: taps 300 ms apart give counts 0, 1, ... 10, so the eleventh tap shows
        // the channel, and every further quick tap writes it again.
        if ((clickTime - lastClickTime) < 500)
        {
            clickCount ++;
        }
        else
        {
            clickCount = 0;
        }
        if (clickCount >= 10)
        {
            txtVer.text = PayConstant.GetPayChannel();
        }
        lastClickTime = clickTime;
    }

    void OpenURL(GameObject button)
    {
        
    }

    void Back(GameObject button)
    {
        DestroyImmediate(gameObject);
    }
}
