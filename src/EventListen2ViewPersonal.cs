using UnityEngine;

public class EventListen2ViewPersonal : MonoBehaviour
{
    public void Back(GameObject btn)
    {
    }
}
