/*
 * Shows a splash screen while scene 1 loads asynchronously. Screens wider than 320 pixels get the
 * @2x texture and the HD font; narrower ones get the SD assets and drop the quality level by one.
 * OnGUI draws the texture full screen with a loading label near the bottom.
 */
using UnityEngine;

[System.Serializable]
public class Startup : MonoBehaviour
{
	public Texture tex;
	public Font font_hd;
	public Font font_sd;
	public GUIStyle font_style = new GUIStyle();
	private Rect font_rect = new Rect();
	
	public virtual void Start ()
	{
		if(Screen.width > 320)
		{
			tex = (Texture)Resources.Load("SplashScreen/Default@2x",typeof(Texture));
			font_style.font = font_hd;
			// The label box is 40 pixels high and sits 50 pixels above the bottom edge; on SD
			// screens both values are halved.
			font_rect = new Rect(0, Screen.height-50, Screen.width, 40);
		}
		else
		{
			tex = (Texture)Resources.Load("SplashScreen/Default",typeof(Texture));
			font_style.font = font_sd;
			font_rect = new Rect(0, Screen.height-25, Screen.width, 20);
			QualitySettings.DecreaseLevel();
		}
		
		Application.LoadLevelAsync(1);
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void  OnGUI()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), tex);
		GUI.Label(font_rect, "Loading.", font_style);
	}
	
	public virtual void Main () {}	
}
