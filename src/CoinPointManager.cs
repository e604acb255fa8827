using UnityEngine;

/// <summary>
/// Holds the coins as its children; a car hides a coin it picks up, and each lap shows them all again.
/// </summary>
public class CoinPointManager : MonoBehaviour
{
	public void Reset()
	{
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(true);
		}
	}
}
