/*
 * Once the balloon's 2D rigidbody moves faster than 2 units per second, this plays a random pop
 * sound, awards 500 points at the player, counts the balloon and unlocks an achievement, then
 * disables itself so the reward happens only once.
 */
using UnityEngine;

public class BalloonScript : MonoBehaviour 
{
	public AudioSource aSource;
		
	void Start () 
	{
		aSource = gameObject.AddComponent<AudioSource>();
		aSource.playOnAwake = false;
	}
	
	void Update () 
	{
		if(transform.rigidbody2D.velocity.magnitude > 2f)
		{
			enabled = false;
			aSource.volume = GameManager.instance.sfxVolume;
			aSource.PlayOneShot(GlobalVars.BalloonSounds[Random.Range(0, GlobalVars.BalloonSounds.Count)]);
			GameManager.instance.DoScore(GameManager.instance.player.position, 500, true);
			GameManager.instance.DoBalloonCount();
			AchievementManager.UnlockAchievement("Balloon Releaser");
		}
	}
}
