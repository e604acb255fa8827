using UnityEngine;

public class EventListen2Loading : MonoBehaviour
{
}
