/*
 * Wires the back button to destroy this help panel immediately, and runs
 * Constant.CheckFirstHelpView on start.
 */
using UnityEngine;

public class EventListen2Help : MonoBehaviour
{
    public GameObject btnBack;

    void Awake()
    {
        // Without an assigned button, no click handler is registered.
        if (btnBack)
            UIEventListener.Get(btnBack).onClick = this.Back;
    }

    // Use this for initialization
    void Start()
    {
        Constant.CheckFirstHelpView();
    }

    private void Back(GameObject button)
    {
        GameObject.DestroyImmediate(gameObject);
    }
}
