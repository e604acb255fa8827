using UnityEngine;

public class NitroPointManager : MonoBehaviour
{
	public void Eat(GameObject item)
	{
	}

	public void Reset()
	{
	}
}
