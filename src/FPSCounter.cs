/*
 * Measures frames per second over real-time intervals and shows it, with the seconds since
 * startup, in a green box at the bottom-left. Update counts frames and rebuilds the text, and
 * OnGUI builds the style once and then draws the text.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float lastInterval; 
	private int frames = 0;
	private float fps;
	
	public Font fpsFontBig;
	public Font fpsFontSmall;
	
	private string guiString = string.Empty;
	
	private GUIStyle fpsStyle;
	private Rect boxPosition;
	private float boxHeight = 80.0f;
	private float boxWidth = 120.0f;
	
	void Awake()
	{
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	void Update()
	{
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if( timeNow > lastInterval + updateInterval )
		{
			// Averages over the elapsed interval, so 31 frames in 0.52 s gives 59.62; fps reads 0
			// until the first interval ends.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}
		
		guiString = fps.ToString("f2") + "\n"
					+ Time.realtimeSinceStartup.ToString("f2");
	}
	
	void OnGUI()
	{
		if(fpsStyle == null)
		{
			fpsStyle = new GUIStyle(GUI.skin.box);
			fpsStyle.normal.textColor = Color.green;
			fpsStyle.alignment = TextAnchor.MiddleCenter;
			
			// Screens over 800 px tall get the full box and the big font, and others get a
			// half-size box.
			if(Screen.height > 800)
			{
				boxPosition = new Rect( 0, Screen.height - boxHeight, boxWidth, boxHeight );
				fpsStyle.font = fpsFontBig;
			}
			else
			{
				boxPosition = new Rect( 0, Screen.height - (boxHeight / 2.0f), boxWidth / 2.0f, boxHeight / 2.0f );
				fpsStyle.font = fpsFontSmall;
			}
		}
		
		GUI.Button( boxPosition, guiString, fpsStyle );
	}
}
