/*
 * Adds five lives, capped at GameManager.MAX_LIVES, then shows one reused prefab in front of the
 * main camera. Through FadeOut, the prefab drifts upward, stays hidden 0.5 s, shows for 2 s, fades
 * over about 1 s and then deactivates.
 */
using UnityEngine;
using System.Collections;

public class BonusLives : MonoBehaviour {

	static BonusLives instance;

	protected SpriteRenderer rend;
	
	void Awake() {
		rend = GetComponent<SpriteRenderer>();	
	}

	public static void AddBonusLives() {
		GameManager.instance.lives += 5;
		// Example: with 8 lives the sum of 13 is clamped down to MAX_LIVES whenever that is lower.
		GameManager.instance.lives = Mathf.Min(GameManager.MAX_LIVES, GameManager.instance.lives);
		
		if(instance == null) {
			GameObject go = Instantiate( Resources.Load<GameObject>("BonusLivesPrefab") ) as GameObject;
			instance = go.GetComponent<BonusLives>();
		}
		
		instance.transform.parent     = Camera.main.transform;
		instance.transform.localPosition = Vector3.zero + Vector3.forward;
		// Calling again while the object is still active raises no OnEnable, so the running fade
		// is not restarted.
		instance.gameObject.SetActive( true );
	}
	
	void OnEnable() {
		StartCoroutine("FadeOut");
	}
	
	void OnDisable() {
		StopCoroutine("FadeOut");	
	}		
	
	void Update() {
		transform.Translate( Vector3.up * 0.5f * Time.deltaTime );	
	}

	
	IEnumerator FadeOut() {
		rend.color = new Color(1,1,1,0);
		
		yield return new WaitForSeconds(0.5f);
		rend.color = Color.white;
		yield return new WaitForSeconds(2f);

		float t = 0;
		while(t < 1) {
			Color col = Color.Lerp(Color.white, new Color(1,1,1,0), t);
			t+= Time.deltaTime;
			rend.color = col;
			yield return null;
		}
		gameObject.SetActive( false );
	}
}
