/*
 * Builds the race scene's runtime objects on Awake: a sound controller given a randomly chosen
 * background track, then the camera, then the race manager, whose Setup receives this resource and
 * the sound. NewLap and Reset restore the coin and nitro pickup managers when they are assigned.
 */
using UnityEngine;

public class RaceResource : MonoBehaviour {
	public Transform waypointContainer;
	public Transform waypointContainerReverse;
	
	public NitroPointManager nitroPointContainer;
	public CoinPointManager coinPointContainer;
	public GameObject lapPlane;
	public GameObject lapPlaneReverse;
	public Texture mapTexture;
	public GameObject raceManager;
	public GameObject raceCamera;
	public GameObject raceSound;
	public float spaceWidth = 160;
	public float topOffset = 733;
	public float leftOffset = 790;
	public float rightOffset = 367;
	public float cameraFarClipping = 1000f;
	
	private static string[] backgroundMusics = new string[] {"Sounds/race_music_HuanXing", "Sounds/race_music_SiChuan"};
	private AudioClip music;
	void Awake() {
		GameObject obj = Instantiate(raceSound, this.transform.position, this.transform.rotation) as GameObject;
		SoundController sound = obj.GetComponent<SoundController>();
		int index = Random.Range(0, backgroundMusics.Length);
		music = Resources.Load(backgroundMusics[index], typeof(AudioClip)) as AudioClip;
		sound.Setup(this);		
		
		// The camera is created before the manager because RaceManager.Setup looks it up by the
		// MainCamera tag.
		obj = Instantiate(raceCamera, this.transform.position, this.transform.rotation) as GameObject;
		obj = Instantiate(raceManager, this.transform.position, this.transform.rotation) as GameObject;		
		RaceManager mgr = obj.GetComponent<RaceManager>();
		mgr.Setup(this, sound);	
	}

	public AudioClip BackgroundMusic {
		get {
			return music;
		}
	}
	
	/// <summary>
	/// Only coins respawn each lap; Reset also restores nitro.
	/// </summary>
	public void NewLap () {
		// 新一圈重新生长金币
		if(coinPointContainer) {
			coinPointContainer.Reset();
		}
	}
		
	public void Reset() {
		if(nitroPointContainer) {
			nitroPointContainer.Reset();
		}
		if(coinPointContainer) {
			coinPointContainer.Reset();
		}
	}
}
