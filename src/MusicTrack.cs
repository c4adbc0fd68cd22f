/*
 * Keeps one music source: the first instance becomes the static manager and takes the saved
 * volume, which defaults to 0.5, and later instances destroy their objects.
 */
using UnityEngine;

public class MusicTrack : MonoBehaviour {
	public static MusicTrack manager;
	public static AudioSource audioSource;
	void Awake()
	{
		if(manager == null)
		{
			manager = this;//create singleton
			audioSource = GetComponent<AudioSource>();
			audioSource.volume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		}
		else if(manager != this)//destroy other instances
		{
			Destroy(gameObject);
		}
	}
}
