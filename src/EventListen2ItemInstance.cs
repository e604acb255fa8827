using UnityEngine;

public class EventListen2ItemInstance : MonoBehaviour
{
    public void ShowInfo(LevelInfo info)
    {
    }

    public void Unlock()
    {
    }

    public void Unlock(string levelId)
    {
    }
}
