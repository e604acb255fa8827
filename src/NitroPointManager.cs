using UnityEngine;

/// <summary>
/// Holds the nitro pickups as its children: an eaten one is hidden until the race restarts.
/// </summary>
public class NitroPointManager : MonoBehaviour
{
	public void Eat(GameObject item)
	{
		item.SetActive(false);
	}

	public void Reset()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
	}
}
