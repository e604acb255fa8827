using UnityEngine;

public class EventListen2ItemInstance : MonoBehaviour
{
    public UILabel txtName;
    public UISprite imgMap;
    public GameObject imgLock;

    private string levelId;

    public void ShowInfo(LevelInfo info)
    {
        levelId = info.Id;
        txtName.text = info.NameLevel;
        imgMap.spriteName = info.MapImg;
        imgLock.SetActive(info.Locked);
    }

    public void Unlock()
    {
        imgLock.SetActive(false);
    }

    public void Unlock(string levelId)
    {
        // Every card on screen is asked; only the card showing that level opens.
        if (levelId.Equals(this.levelId))
        {
            Unlock();
        }
    }
}
