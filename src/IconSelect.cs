using UnityEngine;

public class IconSelect : MonoBehaviour {
    public GameObject itemIcon;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// The icon is saved only when this toggle becomes selected, so deselect events leave the
    /// stored icon unchanged.
    /// </summary>
    public void OnChange() {
        if (itemIcon.GetComponent<UIToggle>().value) {
            string iconName = itemIcon.GetComponentInChildren<UISprite>().spriteName;
            PlayerPrefs.SetString("hero_icon", iconName);
        }
    }
}
