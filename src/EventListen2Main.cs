/*
 * Sets up the main scene: Awake starts the race system and loads settings, Start runs the
 * first-launch checks, and ShowAbout places an about view under the scene's camera.
 */
using UnityEngine;

public class EventListen2Main : MonoBehaviour
{
    public GameObject aboutPrefab;

    void Awake()
    {
        // Runs in Awake, so it is done before this object's Start checks.
        RaceManager.InitializeSystem();
        GameSettings.LoadData();
    }

    // Use this for initialization
    void Start()
    {
        Constant.CheckDemoTime();
        Constant.CheckFirstLaunch();
        Constant.CheckFirstMainView();
    }

    public void ShowAbout(GameObject btn)
    {
        GameObject viewAbout = (GameObject)Instantiate(aboutPrefab);
        // Parented to the first camera in the children, then reset to sit at that camera's origin
        // at unit scale.
        viewAbout.transform.parent = GetComponentInChildren<Camera>().transform;
        viewAbout.transform.localPosition = new Vector3(0f, 0f, 0f);
        viewAbout.transform.localRotation = new Quaternion(0f, 0f, 0f, 1f);
        viewAbout.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
