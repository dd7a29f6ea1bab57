/*
 * Draws the end screen's quit button and quits the application when it is clicked, after starting
 * a two-second fade in from white through the GUIHandler on the same object. Update recomputes the
 * scale that MenuButton sizes textures with. OnGUI draws the button before GUIHandler.Draw, so the
 * cursor and fade overlay land on top.
 */
using UnityEngine;

public class EndScreenController : MonoBehaviour {
	
	public Texture2D quitButtonActive, quitButtonIdle;
	public float transitionTime;
	
	private bool isTransitioning;
	private float guiScale, currentBrightness;
	public float buttonRowHeight = 48, buttonPositionModifier = 24;
	private GUIStyle gUITextStyle;
	private GUIHandler guiMaster;
	
	void Start () {
		Screen.lockCursor = false;
		guiMaster = GetComponent<GUIHandler>();
		guiMaster.FadeOut(Color.white, 2, true);
		gUITextStyle = new GUIStyle();
	}
	
	void Update () {
		// Scale relative to a 1920-pixel-tall layout, e.g. 1080 / 1920 = 0.5625.
		guiScale = Screen.height / 1920f;
		
		if(isTransitioning)
		{
			if(transitionTime <= 0)
				Application.LoadLevel("Menu");
			
			else
				transitionTime -= Time.deltaTime;
		}
	}
	
	void OnGUI()
	{
		if(MenuButton(0.8f, 0.1f, quitButtonIdle, quitButtonActive, true, true))
			Application.Quit();
		
		guiMaster.Draw();
	}
	
	//	B U T T O N S
	bool MenuButton(float screenRelativeXPos, float screenRelativeYPos, Texture2D inactiveImage, Texture2D activeImage,
		bool alignRight = false, bool alignTop = false, bool alignCenter = false)
	{
		float xAlignOffset = 0, yAlignOffset = 0;
		// Offsets are in texture pixels and are later multiplied by guiScale; alignCenter is
		// applied last, so it wins over alignRight.
		if(alignRight) xAlignOffset = -inactiveImage.width;
		if(!alignTop) yAlignOffset = -inactiveImage.height;
		if(alignCenter) xAlignOffset = -inactiveImage.width / 2f;
		
		Rect buttonRect = new Rect(Screen.width * screenRelativeXPos + xAlignOffset * guiScale,
			Screen.height * screenRelativeYPos + yAlignOffset * guiScale,
			inactiveImage.width * guiScale, inactiveImage.height * guiScale);

		// Centres the active texture on the idle texture's centre, so a larger highlight grows
		// evenly around the button.
		Rect highlightRect = new Rect(Screen.width * screenRelativeXPos + (xAlignOffset + (inactiveImage.width/2f - activeImage.width/2f))*guiScale,
			Screen.height * screenRelativeYPos + (yAlignOffset + (inactiveImage.height/2f - activeImage.height/2f))*guiScale,
			activeImage.width * guiScale, activeImage.height * guiScale);		
		
		// Input.mousePosition counts y from the bottom while GUI rectangles count from the top,
		// hence the flip.
		if(buttonRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
		{
			GUI.DrawTexture(highlightRect, activeImage);
		}
		
		else
		{
			GUI.DrawTexture(buttonRect, inactiveImage);
		}
		
		if(GUI.Button(buttonRect, "", gUITextStyle))
		{
			return true;
		}
		
		return false;
	}
}
