using UnityEngine;

public class EventListen2Loading : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Constant.LoadLevelByLoading set the scene to load before it opened this scene.
		Application.LoadLevel(Constant.SceneName2Load);
	}
}
