using UnityEngine;

public class EventListen2Main : MonoBehaviour
{
    public void ShowAbout(GameObject btn)
    {
    }
}
