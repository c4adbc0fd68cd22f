/*
 * Controls the player: holding jump or any touch pushes it up while its vertical speed is under 2,
 * and side forces pull it back when it drifts past x = -1.5 or -0.5. KillPlayer either takes a
 * life and flashes the sprites, or kills the player, spins it away with colliders off and starts
 * the camera zoom-in three seconds later. The eye blinks on a timer that reschedules itself.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
	public Transform hitParticlePrefab;
	public AudioClip deathSoundClip;
	public AudioClip[] miniDeathClip;
	
	[HideInInspector]
	public bool showWeight = true;
	[HideInInspector]
	public bool dead = false;
	
	public Transform blink;
	public Transform eye;
	public Transform weight;

	private Transform trans;
	private Rigidbody2D rBody2D;
	private SpriteRenderer eyeRenderer;
	private SpriteRenderer blinkRenderer;
	private GlobalVars globalVars;
	private Collider2D[] colliders;
	private SpriteRenderer[] sRenderer;
	
	public bool flashing = false;
	/// <summary>
	/// Static, so all instances share it; each hit that takes a life resets it to 0.
	/// </summary>
	private static int flashCount;
	
	void Start () {
		trans = transform;
		globalVars = GameManager.instance.globalVars;
		rBody2D = rigidbody2D;
		blinkRenderer = blink.GetComponent<SpriteRenderer>();
		eyeRenderer = eye.GetComponent<SpriteRenderer>();
		if(weight)weight.GetComponent<SpriteRenderer>().enabled = showWeight;
		dead = false;
		BlinkShut();
		colliders = GetComponentsInChildren<Collider2D>();
		sRenderer = GetComponentsInChildren<SpriteRenderer>();
		
	}
	
	void Update () {
		if(dead) return;
		if(Input.GetAxis("Jump") > 0 || Input.touchCount >= 1)
		{
			if(rBody2D.velocity.y < 2)
			{
				// Scaled by deltaTime because this runs once per frame: at 60 fps each frame adds
				// about 12.5 units.
				rBody2D.AddForce(new Vector2(0, 750*Time.deltaTime));
			}
		}
	
	}
	
	void FixedUpdate() {
		if(dead) return;
		if(trans.localPosition.x < -1.5f)
		{
			// Behind -1.5 the push to the right grows with distance: at x = -3 it is 1.5.
			rBody2D.AddForce(Vector2.right*Mathf.Abs(trans.localPosition.x/2));
		}
		
		if(trans.localPosition.x > -0.5f)
		{
			rBody2D.AddForce(Vector2.right*-(trans.localPosition.x/2));
		}
	}
	
	public void KillPlayer(float forceX = 0, float forceY = 200) {
		Instantiate(hitParticlePrefab, trans.position, Quaternion.identity);
		// A hit with a positive sideways force, such as a killer platform, always kills; any other
		// hit kills only when fewer than 2 lives are left.
		if(GameManager.instance.lives < 2 || forceX > 0)
		{
			dead = true;
			
			rBody2D.angularDrag = 0;
			rBody2D.AddTorque(10000);
			SetColliderState(false);
			rBody2D.AddForce(new Vector2(forceX, forceY));
			GetComponent<AudioSource>().PlayOneShot(deathSoundClip, GameManager.instance.sfxVolume*1.25f);
			Invoke("Restart", 3f);
		} else {
			GameManager.instance.lives--;
			GameManager.instance.DisplayLives();
			flashing = true;
			flashCount = 0;
			FlashColour();
	        // Random.Range with ints leaves out the upper bound, so only the first two clips can
	        // play.
	        GetComponent<AudioSource>().PlayOneShot(miniDeathClip[Random.Range(0, 2)], GameManager.instance.sfxVolume * 1.1f);
		}
		
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.tag == "KillerPlatform")
		{
			KillPlayer(200f, 200f);
		}
	}
	
	void Restart() {
		globalVars.mainCameraScript.zoomingIn = true;
	}
	
	void FlashColour() {
		Color thisColour = Color.white;
		// Odd counts are translucent red and even counts white; nine steps 0.15 s apart end on
		// white at count 8.
		if((flashCount)%2 == 1)
		{
			thisColour = new Color(1f, 0, 0, .25f);
		}
		foreach(SpriteRenderer thisSR in sRenderer)
		{
			thisSR.color = thisColour;
		}
		flashCount++;
		
		if(flashCount < 9)
		{
			Invoke("FlashColour", 0.15f);
		} else {
			flashing = false;
		}
	}
	
	void BlinkShut() {
		blinkRenderer.enabled = true;
		eyeRenderer.enabled = false;
		Invoke("BlinkOpen", 0.15f);
	}
	
	void BlinkOpen() {
		blinkRenderer.enabled = false;
		eyeRenderer.enabled = true;
		// The eye stays open for a random 0.5 to 4 seconds before the next blink.
		Invoke("BlinkShut", Random.Range(0.5f, 4f));
	}
	
	void SetColliderState(bool state) {
		foreach(Collider2D thisCol in colliders)
		{
			thisCol.enabled = state;
		}
	}
}
