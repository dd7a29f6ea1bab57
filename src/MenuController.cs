using UnityEngine;
using System.IO;

public class MenuController : MonoBehaviour {

	public Texture2D pauseBG; //Background graphic for menu
	public Texture2D startButtonActive;	//Buttons and their states (hover / unhover) to help with menu navigation
	public Texture2D startButtonIdle; 
	public Texture2D loadButtonActive;
	public Texture2D loadButtonIdle;
	public Texture2D optionsButtonActive;
	public Texture2D optionsButtonIdle;
	public Texture2D quitButtonActive;
	public Texture2D quitButtonIdle;

	public GUIStyle gUITextStyle; //A specified GUIStyle, used to tell the GUI renderer hwo to make the text buttons look
	public float transitionTime; //How long (in seconds) it takes to do the 'blackout' effect when going from menu to game proper

	const int _MENU_ROOT = 0; //root object of the pause menu
	const int _MENU_OPTIONS = 1; //root object of the options menu
	const int _MENU_VISUAL = 2; //Children of _MENU_OPTIONS, visual settings panel
	const int _MENU_CONTROLS = 3; //Children of _MENU_OPTIONS, control settings panel

	int currentMenu; //Strores the currently active menu
	public int gameState; //Used only for debugging, ignore

	float guiScale; //Used for resizing according to screen resolution
	float currentBrightness;

	bool isTransitioning = false;
	GUIHandler guiMaster;

	public float buttonRowHeight = 48; //Height of the buttons
	public float buttonPositionModifier = 24; //Push for the GUI'S buttons

	void Start() {
		guiMaster = GetComponent<GUIHandler>(); //Gets the GUI Handler
		guiMaster.SetStyle(gUITextStyle); //Tells the handler what the texts/buttons should look like
	}

	void Update() {
		// The layout is designed for a 1920-pixel-high screen. At 1080 pixels high, guiScale is
		// 0.5625.
		guiScale = Screen.height/1920f; //resize the gui relative to its design res
		if (isTransitioning) { //If the level transition has been triggered...
			// The volume keeps dropping below zero for as long as the transition runs. This needs
			// an object tagged "Audio" that has a CrossFader, otherwise it throws.
			GameObject.FindGameObjectWithTag("Audio").GetComponent<CrossFader>().volumeMultiplier-=Time.deltaTime*2f; //Fade the audio volume
			// StartGame sets the timer to 0.5 seconds, which matches the 0.5-second fade-out. The
			// level then loads on the first frame after the timer reaches zero.
			if (transitionTime <= 0) { //When transition finishes, load the game level
				Application.LoadLevel("Game");
			} else {
				transitionTime-=Time.deltaTime; //Draw out the finish
			}
		}
	}

	//Button rect for the GUI
	Rect ButtonRect(int buttonRow) {
		return new Rect(Screen.width / 2f - 128, Screen.height / 2f + (buttonRow - 3) * buttonRowHeight + buttonPositionModifier, 256f, buttonRowHeight - 16f);
	}

	void OnGUI(){

		// The shared style is changed and then restored to size 12 centred. Any later draw will
		// see the state that was set last.
		gUITextStyle.alignment = TextAnchor.MiddleLeft; //Alignment properties for the beta message
		gUITextStyle.fontSize = 10; //small text
		GUI.Label(new Rect(16f, 0f, Screen.width-32f, 32f), "Disclaimer: this is a beta version of the game. It's getting there but it's still quite rough around the edges.", gUITextStyle); //Beta message
		
		gUITextStyle.fontSize = 12;
		gUITextStyle.alignment = TextAnchor.MiddleCenter;

		if (currentMenu == _MENU_ROOT) { //If the current menu is the root (live) menu then draw the buttons and their click functions

			if(MenuButton(0.8f, 0.9f, optionsButtonIdle, optionsButtonActive, true))	{ //Alignment: ((0.8,0.9) = where it should be positioned when relative to the screen, each texture needs to be correctly size (same in pixels) inlcuding white space

				guiMaster.SetCurrentMenu(_MENU_OPTIONS); //Button to open the options menu
			}

			// The load button only appears when a save exists in the data folder.
			if (File.Exists(Application.dataPath + "/SaveGame.sav") == true) { //If there is a save file
				if(MenuButton(0.5f, 0.9f, loadButtonIdle, loadButtonActive, false, false, true)) { //Button to start the game (v2)
					SettingsHandler.SaveSettings(Convenience.settingsFileName);
					StartGame (); //Load the game level but don't destroy the save game
				}
			}
			// Starting a new game deletes the save before saving settings. File.Delete does not
			// throw when the file is missing.
			if(MenuButton(0.2f, 0.9f, startButtonIdle, startButtonActive))	{ //Button to start the game (v1) and destroy the save file
				File.Delete(Application.dataPath + "/SaveGame.sav");
				SettingsHandler.SaveSettings(Convenience.settingsFileName);
				StartGame();
			}

			if(MenuButton(0.8f, 0.1f, quitButtonIdle, quitButtonActive,true,true)) { //Quit button
				Application.Quit();
			}
		}

		currentMenu = guiMaster.Draw(false, false); //Tells the GUI Master what the current menu is, and the GUI Master returns what the new menu should be next frame (or no change = same as what it was)
    }

	/// <summary>
	/// The position is a fraction of the screen. By default the button's bottom-left corner sits at
	/// that point. alignRight moves it left by one image width. alignTop hangs it down from the
	/// point. alignCenter overrides alignRight by moving half a width.
	/// </summary>
	bool MenuButton(float screenRelativeXPos, float screenRelativeYPos, Texture2D inactiveImage, Texture2D activeImage, bool alignRight = false, bool alignTop = false, bool alignCenter = false) {

		//WOW this is a mess! well so much for the convenience library...
		float xAlignmentModifier = 0;
		float yAlignmentModifier = 0;
		if (alignRight) {
			xAlignmentModifier = -inactiveImage.width;
		}
		if (!alignTop) {
			yAlignmentModifier = -inactiveImage.height;
		}
		if (alignCenter) {
			xAlignmentModifier = -inactiveImage.width/2f;
		}
		Rect inactiveRect = new Rect(Screen.width*screenRelativeXPos + xAlignmentModifier*guiScale, Screen.height*screenRelativeYPos + yAlignmentModifier*guiScale, inactiveImage.width*guiScale, inactiveImage.height*guiScale);
		// The hover image is centred on the idle image's rect, so images of different sizes stay
		// aligned.
		Rect activeRect = new Rect(Screen.width*screenRelativeXPos + (xAlignmentModifier + (inactiveImage.width/2f - activeImage.width/2f))*guiScale, Screen.height*screenRelativeYPos + (yAlignmentModifier + (inactiveImage.height/2f - activeImage.height/2f))*guiScale, activeImage.width*guiScale, activeImage.height*guiScale);
		// Mouse y counts up from the bottom and GUI y counts down from the top, so it is flipped
		// before the hit test.
		if (inactiveRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
			GUI.DrawTexture(activeRect, activeImage);
		}else{
			GUI.DrawTexture(inactiveRect, inactiveImage);
		}
		// An invisible button over the idle rect handles the click, so only the idle size counts
		// as clickable.
		if (GUI.Button(inactiveRect, string.Empty, gUITextStyle)) {
			return true;
		} else {
			return false;
		}
	}

	void StartGame() {
		guiMaster.FadeOut(Color.black, 0.5f, false); //Fades OUT the menu and starts the level transition
		isTransitioning = true;
		transitionTime = 0.5f;
	}
}
