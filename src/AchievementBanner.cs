/*
 * Shows a temporary "Achievement Unlocked" banner at the top of the screen. The component starts
 * disabled, so OnGUI draws nothing until ShowBanner enables it and starts a coroutine. That
 * coroutine holds the banner for 2.5 seconds, slides it upward and then removes the component,
 * while OnGUI reads achName, icon and ypos on each call.
 */
using System.Collections;
using UnityEngine;

public class AchievementBanner : MonoBehaviour
{
	public string achName = "Empty Banner";
	public Texture2D icon = AchievementManager.DefaultIcon;
	
	private float ypos;
	private float bannerWidth;
	
	private void Awake()
	{
		// Keeps OnGUI from drawing until ShowBanner is called.
		enabled = false;
	}
	
	private void Start()
	{
		bannerWidth = GUIHandler.pobbleSkin.GetStyle("achievement_banner").fixedWidth;
	}
	
	public void ShowBanner()
	{
		enabled = true;
		StartCoroutine(HideBanner());
	}
	
	private IEnumerator HideBanner()
	{
		ypos = 0;
		yield return new WaitForSeconds(2.5f);
		while (true)
		{
			// At 40 units per second, the 45-unit-tall banner clears the top edge after about 1.1
			// seconds, and then the loop ends.
			ypos -= 40.0f * Time.deltaTime;
			if (ypos < -45) break;
			yield return 0;
		}
		Destroy ( this );
	}
	
	private void OnGUI()
	{	
		GUIHandler.SetGUIScale(480, 300);
		GUIStyle icon_style = GUIHandler.pobbleSkin.GetStyle("achievement_icon");
		icon_style.normal.background = icon;
		GUILayout.BeginArea(new Rect(GUIHandler.centredX(bannerWidth), ypos, bannerWidth, 45));
		GUILayout.BeginHorizontal();
		GUI.contentColor = Color.black;
		GUILayout.Box(string.Empty, GUIHandler.pobbleSkin.GetStyle("achievement_banner"));
		// Negative spacing pulls the icon and text back over the banner box.
		GUILayout.Space(-190);
		GUILayout.Box(string.Empty, icon_style);
		GUILayout.Space(-30);
		GUILayout.BeginVertical();
		GUILayout.Label("Achievement Unlocked", GUIHandler.pobbleSkin.GetStyle("achievement_banner_text"), GUILayout.Width(205));
		GUILayout.Space(-7);
		GUILayout.Label(achName, GUIHandler.pobbleSkin.GetStyle("achievement_banner_text"), GUILayout.Width(205));
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		GUIHandler.ResetGUIScale();
	}
}
