/*
 * Handles collisions for level pieces, with behaviour chosen by tag. KillerPlatform kills the
 * player and turns harmless for a moment. BalloonAnchor and Gem explode on any contact. Other
 * pieces with an explosion set explode when something other than the player hits them hard.
 * Explode scores the piece, plays a pooled particle effect from GlobalVars and destroys the
 * object.
 */
using UnityEngine;

public class BlocksScript : MonoBehaviour 
{
	public int score = 50;
	
	public Transform explosion;

    private GlobalVars globalVars;
    /// <summary>
    /// Filled only for gems, in the same order as globalVars.gemParticles, so Explode uses one
    /// index for both.
    /// </summary>
    private System.Collections.Generic.List<AudioSource> gemParticlesAudioSources;
    // Destroy waits for the frame's end, so a second contact in the same step must not explode again.
    private bool exploded;

    // Use this for initialization
	void Start () 
	{
		globalVars = GameManager.instance.globalVars;

        if (tag == "Gem")
        {
            gemParticlesAudioSources = new System.Collections.Generic.List<AudioSource>();
            gemParticlesAudioSources.Add(globalVars.gemParticles[0].GetComponent<AudioSource>());
            gemParticlesAudioSources.Add(globalVars.gemParticles[1].GetComponent<AudioSource>());
        }
    }
	
	void OnCollisionEnter2D(Collision2D collision) 
	{
        if (tag == "KillerPlatform" && collision.gameObject.tag == "Player")
        {
            // A flashing player is not killed, but the collider is still turned off.
            if (!globalVars.playerScript.flashing)
            {
                globalVars.playerScript.KillPlayer(0f, 200f);
            }
            //make temporarily non-deadly
            transform.collider2D.enabled = false;
            // EnableCollider restores the collider 1.35 seconds later.
            Invoke("EnableCollider", 1.35f);
            return;
        }  
        // Pieces with no explosion never explode from collisions, though a BalloonAnchor can still
        // explode through the trigger below.
        if(!explosion)
			return;	
		
		if(collision.relativeVelocity.magnitude > 1.5f && collision.gameObject.tag != "Player")
		{
			Explode();		
		}
		else if(tag == "BalloonAnchor" || tag == "Gem")
		{
			Explode();
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(tag == "BalloonAnchor")
		{
			Explode();
		}
	}
	
	void Explode()
	{
        if (exploded)
            return;
        exploded = true;
        if (tag == "Gem")
        {
            GameManager.instance.DoScore(transform.position, score, false);

            // Gem score must be 2500 or 5000: 2500/2500 - 1 = 0 and 5000 gives 1, matching the two
            // cached effects.
            int i = (score / 2500) - 1;
            globalVars.gemParticles[i].position = transform.position;
            globalVars.gemParticles[i].particleSystem.Play();
            gemParticlesAudioSources[i].Play();

            AchievementManager.UnlockAchievement("Gem Collector");
        }
        else
        {
            GameManager.instance.DoScore(transform.position, score, true);
            // Takes the first idle explosion in the pool; when all of them are playing, no effect
            // or sound plays, but the score still counts.
            for (int i = 0; i < globalVars.explosionParticles.Length; i++)
            {
                if (!globalVars.explosionParticles[i].particleSystem.isPlaying)
                {
                    globalVars.explosionParticles[i].position = transform.position;
                    globalVars.explosionParticles[i].particleSystem.Play();
                    globalVars.explosionParticles[i].GetComponent<AudioSource>().Play();
                    break;
                }
            }
            if (name.Contains("_face"))
            {
                AchievementManager.UnlockAchievement("I'm Watching You");
            }
        }

		Destroy(gameObject);
	}
	
	void EnableCollider()
	{
		transform.collider2D.enabled = true;
	}
}
