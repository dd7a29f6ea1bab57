/*
 * Owns the options and visual-settings menus, the cursor sprite and a full-screen colour fade, all
 * drawn from Draw, which other scripts call from their own OnGUI. Update moves the fade alpha
 * toward 0 or 1 at the speed FadeOut sets, and FadeOutControl paints it over everything drawn
 * earlier. currentMenu picks the menu shown and is changed by the menu buttons and SetCurrentMenu.
 * SetStyle must supply the label style before a menu is drawn.
 */
using UnityEngine;

public class GUIHandler : MonoBehaviour {

	/// <summary>
	/// Menu indices; Draw itself draws only the options and visual menus, nothing for the root or
	/// controls values.
	/// </summary>
	const int _MENU_ROOT = 0;
	const int _MENU_OPTIONS = 1;
	const int _MENU_VISUAL = 2;
	const int _MENU_CONTROLS = 3;
	
	public Texture2D pauseBG, fadeOutTexture, cursorSprite;
	public float brightness = 100f;
	
	private float buttonRowHeight = 48, buttonPositionModifier = 24;
	private float menuHeight = 256;
	private float mouseSensitivity = 100;
	private GUIStyle gUITextStyle;
	private int currentMenu = _MENU_ROOT;
	private int qualityLevel = 0;
	private int currentRes = 0;
	private float fadeOutSpeed, fadeOut;
	private Color fadeColour;
	
	void Start () {
		Screen.showCursor = false;
		
		qualityLevel = QualitySettings.GetQualityLevel();
		
		// Records the index of the current resolution in Screen.resolutions for the resolution
		// arrows; if none matches, the index stays 0.
		for(int i = 0; i < Screen.resolutions.Length; i++)
		{
			if(Screen.resolutions[i].width == Screen.currentResolution.width)
				if(Screen.resolutions[i].height == Screen.currentResolution.height)
					currentRes = i;
		}
	}
	
	void Update () {	

		//fade out/in
		if(fadeOutSpeed < 0)
		{
			// Fade in: alpha falls until it passes 0, then the next frame clamps it to 0 and stops
			// the fade.
			if(fadeOut > 0)
				fadeOut += Time.deltaTime * fadeOutSpeed;
			else if(fadeOut < 0) fadeOut = 0;
			if(fadeOut == 0) fadeOutSpeed = 0;
		}
		
		if(fadeOutSpeed > 0)
		{
			// Mirrors the fade in, clamping at 1; e.g. a 2-second fade has speed 0.5 and reaches 1
			// after about 2 seconds of frames.
			if(fadeOut < 1)
				fadeOut += Time.deltaTime * fadeOutSpeed;
			else if(fadeOut > 1) fadeOut = 1;
			if(fadeOut == 1) fadeOutSpeed = 0;
		}
	}
	
	public int Draw(bool careAboutPausing = false, bool gameIsPaused = false) {
		
		if(currentMenu == _MENU_OPTIONS) MenuOptions();
		if(currentMenu == _MENU_VISUAL) MenuVisual();
		
		// When pausing matters, an unpaused game resets the menu to root and skips the cursor
		// sprite; otherwise the cursor always draws.
		if(careAboutPausing)
		{
			if(!gameIsPaused)
				currentMenu = _MENU_ROOT;
			else
			{
				// The sprite's top-left corner sits at the mouse point, with y flipped from
				// Input's bottom-left origin to GUI's top-left.
				GUI.DrawTexture(new Rect(Input.mousePosition.x,
				                         Screen.height - Input.mousePosition.y,
				                         cursorSprite.width, cursorSprite.height), cursorSprite);
			}
		}
		else
		{
			GUI.DrawTexture(new Rect(Input.mousePosition.x,
			                         Screen.height - Input.mousePosition.y,
			                         cursorSprite.width, cursorSprite.height), cursorSprite);
		}
			
		// Drawn last so the fade covers the menus and cursor.
		FadeOutControl();	        
	    
		// Returns the menu index after this frame's button presses, which can change it.
		return(currentMenu);
	}
	
	//	M E N U   S T U F F
	void MenuOptions()
	{		
		GUI.DrawTexture(new Rect(64, Screen.height / 2f - menuHeight/2, Screen.width-128, menuHeight), pauseBG);

		//label
		gUITextStyle.fontSize = 24;
		GUI.Label(new Rect(64, Screen.height / 2f - 140, Screen.width-128, 64), "OPTIONS", gUITextStyle);
		gUITextStyle.fontSize = 12;
		
		//mouse sensitivity slider
		GUI.Label(new Rect(64, Screen.height / 2f - 144, Screen.width-128, 128), "MOUSE SENSITIVITY:", gUITextStyle);
		
		// Rounding each frame snaps the previous frame's slider value to a whole number; the
		// slider runs from 10 to 200.
		mouseSensitivity = Mathf.Round(mouseSensitivity);
		mouseSensitivity = GUI.HorizontalSlider(new Rect(Screen.width / 2f - 128, Screen.height/2f - 68, 256, 32), mouseSensitivity, 10, 200);
		if(Convenience.GetMaster() != null) Convenience.SetMouseSensitivity((int)mouseSensitivity);
		
		GUI.Label(new Rect(64, Screen.height / 2f - 62, Screen.width - 128, 32), mouseSensitivity+"%", gUITextStyle);
		
		//brightness slider
		GUI.Label(new Rect(64, Screen.height / 2f - 90, Screen.width-128, 128), "BRIGHTNESS:", gUITextStyle);
		
		brightness = Mathf.Round(brightness);
		brightness = GUI.HorizontalSlider(new Rect(Screen.width / 2f - 128, Screen.height/2f - 14, 256, 32), brightness, 10, 200);
		GUI.Label(new Rect(64, Screen.height / 2f - 8, Screen.width - 128, 32), brightness+"%", gUITextStyle);
		
		
		//visual settings menu button
		if(GUI.Button(ButtonRect(3), "VISUAL SETTINGS"))
		{
			currentMenu = _MENU_VISUAL;
		}
		
		//back to the menu root
		if(GUI.Button(ButtonRect(4), "BACK"))
		{
			currentMenu = _MENU_ROOT;
		}
	}
	
	void MenuVisual()
	{
		//background
		GUI.DrawTexture(new Rect(64, Screen.height / 2f - menuHeight, Screen.width-128, menuHeight*2), pauseBG);

		//label
		gUITextStyle.fontSize = 24;
		GUI.Label(new Rect(64, Screen.height / 2f - 256, Screen.width-128, 64), "VISUAL SETTINGS", gUITextStyle);
		gUITextStyle.fontSize = 12;
		
		//quality options
		GUI.Label(new Rect(64, Screen.height / 2f - 208, Screen.width-128, 64), "PRESET:", gUITextStyle);
		// Four quality names per row; the level is applied only when it differs from the current
		// one, not every frame.
		qualityLevel = GUI.SelectionGrid(new Rect(Screen.width / 2f - 128, Screen.height/2f - 160, 256, 24), qualityLevel, QualitySettings.names, 4);
		if(qualityLevel != QualitySettings.GetQualityLevel())
			QualitySettings.SetQualityLevel(qualityLevel);
		
		GUI.Label(new Rect(64, Screen.height / 2f - 148, Screen.width-128, 64), "TEXTURE SIZE:", gUITextStyle);
		// The grid index is the texture limit itself: 0 full size, 1 half, 2 quarter.
		QualitySettings.masterTextureLimit = GUI.SelectionGrid(new Rect(Screen.width / 2f - 96, Screen.height/2f - 100, 192, 24),
		                                                          QualitySettings.masterTextureLimit, new string[]{"FULL", "HALF", "1/4"}, 3);
		
		//effects
		Camera.main.GetComponent<Bloom>().enabled = 
			GUI.Toggle(new Rect(Screen.width / 2f - 32, Screen.height/2f - 64, 64, 24), Camera.main.GetComponent<Bloom>().enabled, "BLOOM");
		
		Camera.main.GetComponent<SSAOEffect>().enabled =
			GUI.Toggle(new Rect(Screen.width / 2f - 32, Screen.height/2f - 40, 64, 24), Camera.main.GetComponent<SSAOEffect>().enabled, "SSAO");
			
		//resolution
		gUITextStyle.fontSize = 9;
		gUITextStyle.fontSize = 12;
		Screen.fullScreen = GUI.Toggle(new Rect(Screen.width / 2f - 32, Screen.height/2f - 16, 128, 24), Screen.fullScreen, "FULL SCREEN");
		GUI.Label(new Rect(64, Screen.height / 2f - 8, Screen.width-128, 64), "RESOLUTION:", gUITextStyle);
		
		GUI.Box(new Rect(Screen.width / 2f - 96, Screen.height/2f + 40, 192, 24), Screen.width+" x "+Screen.height);
		// The arrows step through Screen.resolutions with wraparound, e.g. < at index 0 jumps to
		// the last entry, then apply it with the current fullscreen setting.
		if(GUI.Button(new Rect(Screen.width / 2f - 96, Screen.height/2f + 40, 24, 24), "<"))
		{
			if(currentRes > 0)currentRes -= 1;
			else currentRes = Screen.resolutions.Length - 1;
			
			Screen.SetResolution(Screen.resolutions[currentRes].width, Screen.resolutions[currentRes].height, Screen.fullScreen);
		}
		if(GUI.Button(new Rect(Screen.width / 2f +72, Screen.height/2f + 40, 24, 24), ">"))
		{
			if(currentRes < Screen.resolutions.Length -1)currentRes += 1;
			else currentRes = 0;
			
			Screen.SetResolution(Screen.resolutions[currentRes].width, Screen.resolutions[currentRes].height, Screen.fullScreen);
		}
		
		//back
		if(GUI.Button(ButtonRect(6), "BACK"))
		{
			currentMenu = _MENU_OPTIONS;
		}
	}
	
	//	U T I L I T Y
	Rect ButtonRect(int buttonRow)
	{
		// Row 3 is the anchor, its top buttonPositionModifier below screen centre; each row adds
		// 48 pixels and height leaves a 16-pixel gap, e.g. row 4 starts at height/2 + 72 and is 32
		// tall.
		return new Rect(Screen.width / 2f - 128, Screen.height / 2f + (buttonRow - 3) * buttonRowHeight + buttonPositionModifier, 256, buttonRowHeight - 16);
	}
	
	//	S E T   S T U F F
	public void SetCurrentMenu(int menu)
	{
		currentMenu = menu;
	}
	
	public void SetStyle(GUIStyle style)
	{
		gUITextStyle = style;
	}
	
	//	F A D E
	void FadeOutControl()
	{					
		Color oldCol = GUI.color;
		// Tint comes from the FadeOut colour and alpha from fadeOut; the old GUI.color is restored
		// so later GUI drawing is not tinted.
		GUI.color = new Color(fadeColour.r, fadeColour.g, fadeColour.b, fadeOut);				
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
		GUI.color = oldCol;
	}
	
	public void FadeOut(Color colour, float duration, bool fadeIn = false)
	{
		fadeColour = colour;
		// Speed is alpha per second; a fade in starts fully covered at 1 and runs toward 0, while
		// a fade out continues from the current alpha toward 1.
		fadeOutSpeed = 1 / (duration);
		if(fadeIn)
		{
			fadeOutSpeed = -fadeOutSpeed;
			fadeOut = 1;
		}
	}
}
