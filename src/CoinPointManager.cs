using UnityEngine;

public class CoinPointManager : MonoBehaviour
{
	public void Reset()
	{
	}
}
