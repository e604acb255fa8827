/*
 * Fills one player row with head sprite and name, from a vehicle entry in ShowInfo or from saved
 * preferences in ShowHeroInfo; hero rows get a red background, others white.
 */
using UnityEngine;


public class EventListen2ItemPlayer : MonoBehaviour
{
    public UIWidget background;

    public UISprite iconHead;
    public UILabel txtName;

    GameObject uiRoot;

    void Awake()
    {

    }

    void Start()
    {

    }

    public void ShowInfo(RaceConfig.VehicleInfo player)
    {
        if (!player.isHero)
        {
            background.color = new Color(1, 1, 1);
        }
        else
        {
            background.color = new Color(0.99f, 0.05f, 0.11f);
        }
        iconHead.spriteName = player.imgHead;
        txtName.text = player.namePlayer;
    }

    public void ShowHeroInfo()
    {
        background.color = new Color(0.99f, 0.05f, 0.11f);
        // Keys that were never saved fall back to these defaults.
        iconHead.spriteName = PlayerPrefs.GetString("hero_icon", "head_u_01");
        txtName.text = PlayerPrefs.GetString("hero_name", "Hero");
    }
}
