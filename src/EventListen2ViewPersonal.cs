using UnityEngine;

public class EventListen2ViewPersonal : MonoBehaviour
{
    public GameObject btnBack;

    private string nameOriginal;
    private string headOriginal;

    void Awake()
    {
        if (btnBack)
        {
            UIEventListener.Get(btnBack).onClick = Back;
        }
        // Kept to tell on Back whether the name or icon changed while the view was open.
        nameOriginal = PlayerPrefs.GetString(Constant.KEY_HERO_NAME, Constant.VAL_HERO_NAME_DEFAULT);
        headOriginal = PlayerPrefs.GetString(Constant.KEY_HERO_ICON, Constant.VAL_HERO_ICON_DEFAULT);
    }

    void Start()
    {
        Constant.CheckFirstPersonalView();
    }

    public void Back(GameObject btn)
    {
        Constant.CheckFirstPersonalChange(nameOriginal, headOriginal);
        DestroyImmediate(gameObject);
    }
}
