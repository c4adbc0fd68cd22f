/*
 * Holds scene-wide tuning values and prefab arrays assigned in the inspector, plus a static list
 * of balloon sounds that other code can read once Start has run. Start fills that list from
 * Resources and caches the player and camera scripts from GameManager.instance, so
 * GameManager.instance, its player and its mainCam must already be set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalVars : MonoBehaviour {

	// movement vars
	public float scrollSpeed = 2;
	public float hillSpeed   = 20;

	public PlayerScript playerScript;
	public CameraScript mainCameraScript;

	public static string fbStoryNameSpace = "me/pobblequest:complete";
	public static string fbStoryPath = "https://stories.example/";

	// particle prefabs

	public Transform[] clouds;
	public Transform[] hills;
	public Transform[] explosionParticles;
	public Transform[] gemParticles;
	public Transform[] score50s;
	public Transform[] score100s;
	public Transform[] score250s;
	public Transform[] score500s;
	public Transform[] score1000s;
	public Transform[] score2500s;
	public Transform[] score5000s;
	public Transform[] Perfects;
	public Transform heart;
	public Transform[] fireWorkPrefabs;
	
	// sound volume
	public float sfxVolume = 0.5f;
	public float musicVolume = 0.5f;

	/// <summary>
	/// Null until Start runs; each Start replaces it with a new list of three clips.
	/// </summary>
	public static List<AudioClip> BalloonSounds;

	void Start () {
		BalloonSounds = new List<AudioClip>();
		BalloonSounds.Add(	Resources.Load<AudioClip>("Pobble_BalloonRelease_02June_02")	);
		BalloonSounds.Add(	Resources.Load<AudioClip>("Pobble_BalloonRelease_02June_03")	);
		BalloonSounds.Add(	Resources.Load<AudioClip>("Pobble_BalloonRelease_02June_04")	);

		playerScript    = GameManager.instance.player.GetComponent<PlayerScript>();
		mainCameraScript = GameManager.instance.mainCam.GetComponent<CameraScript>();
	}
	
	void Update () {
	
	}
}
