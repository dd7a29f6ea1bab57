using UnityEngine;

public class MasterController : MonoBehaviour {

	public Texture2D pauseBG; //Background image used for the pause menu
	public Texture2D damageOverlay; //Texture to show when the player is hit
	public GUIStyle gUITextStyle;
	public float mouseSensitivity = 100;

	const int _MENU_ROOT = 0; //root object of the pause menu
	const int _MENU_OPTIONS = 1; //root object of the options menu
	const int _MENU_VISUAL = 2; //Children of _MENU_OPTIONS, visual settings panel
	const int _MENU_CONTROLS = 3; //Children of _MENU_OPTIONS, control settings panel

	int currentMenu; //Stores the currently active menu 

	public int gameState; //Used only for debuggin, ignore this
	public bool gameIsPaused; //Can be overriden in engine, starts game in paused mode
	public bool endCutScene; //Special function for playing the ending
	public bool debugMode; //Flag to turn on debug info being rendered
	
	float damageOverlayOpacity; //Used to display the damage overlay (Opacity / transparency of the overlay)
	GUIHandler guiMaster;


	public float buttonRowHeight = 48; //The minimum hegith for a row of buttons
	public float buttonPositionModifier = 24; //The push from the center of the screen to push the trio of buttons
	float menuHeight = 256;

	void Start () {
		guiMaster = GetComponent<GUIHandler>(); //Gets the GUI Hanlder
		guiMaster.SetStyle(gUITextStyle); //Tells the GUI Handler what to make the text buttons etc look like
		guiMaster.FadeOut(Color.black,0.5f, true); //Fade from black when the level starts ove
	}
		
	void Update () {
		if (gameIsPaused) { //If the game is paused...
			if(Input.GetKeyDown(KeyCode.Escape)) { //If escape is pressed, resume the game
				gameIsPaused=false;
				Screen.lockCursor=true; //Lock the cursor again for gameplay
			}
		}else { //If the game is not paused...

			if (!Convenience.PlayerIsDead() && (damageOverlayOpacity>0)) { //(If the player is not dead ((why bother showing a damaged overlay if the player is dead))
				// The overlay drains at 2 opacity per second, so a hit at opacity 1 fades out in
				// 0.5 seconds. While the player is dead, the overlay freezes at its current
				// opacity.
				damageOverlayOpacity = Mathf.Max(damageOverlayOpacity-Time.deltaTime*2f, 0); //And the overlay is opaque (greater than 0 transparent), slowly decay the opacity for a 'flashing' effect
			}

			if (Convenience.PlayerIsDead()) { //If the player is dead...

			}

			// This sits in the unpaused branch. Escape on the same frame cannot pause and then
			// resume.
			if(Input.GetKeyDown(KeyCode.Escape)) { //If the escape key is pressed, pause the game
				gameIsPaused=true;
				currentMenu = _MENU_ROOT; //Reset to the root pause menu
				Screen.lockCursor=false; //Unlock the mouse for menu navigation
			}
		}
	}

	void OnGUI(){

		//These lines are pretty much drawing the red flash when the player is damaged
		Color originalColor = GUI.color; //Gets the orignal color
		// The overlay is drawn every GUI pass, even at opacity 0. It uses only the alpha of
		// GUI.color, and the original colour is restored afterwards so the later menu widgets are
		// not tinted.
		GUI.color = new Color(originalColor.r, originalColor.g, originalColor.b, damageOverlayOpacity); //Sets the new color to the added opacity
		GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height), damageOverlay); //Draws the damage overlay
		GUI.color = originalColor; //Restores the original color
		
		if (gameIsPaused && currentMenu==_MENU_ROOT) { //If the game is paused and the current menu is the root menu...

			GUI.DrawTexture(new Rect(64f, Screen.height/2f - menuHeight/2f, Screen.width-128f, menuHeight), pauseBG); //Draw the pause background gradient
			gUITextStyle.fontSize = 32;
			GUI.Label(new Rect(64f, Screen.height/2f - 168f, Screen.width-128f, 128f), "GAME PAUSED", gUITextStyle); //Draw the title text
			
			
			if (GUI.Button(ButtonRect(2),"OPTIONS")) { //If you click the options button...
				guiMaster.SetCurrentMenu(_MENU_OPTIONS); //Swaps to the options menu
			}

			if (GUI.Button(ButtonRect(4),"RESUME GAME")) { //Resume game button....
				gameIsPaused=false;  //Duh it resumes the game lol
				Screen.lockCursor=true; //Lock the cursor again for gameplay
			}
			
			if (GUI.Button(ButtonRect(3),"SAVE AND QUIT")) { //Save and quit button...
				Application.Quit(); //Bye!
			}
		}
		
		// Runs after the root menu buttons. An option chosen through SetCurrentMenu this pass is
		// read back into currentMenu here.
		currentMenu = guiMaster.Draw(true, gameIsPaused); //Ask the GUI Master what the current menu should be
	}

	Rect ButtonRect(int buttonRow) {
		// Row 3 is the centre row. Each row step moves buttonRowHeight pixels, and the buttons are
		// 256 wide and 16 pixels shorter than a row, which leaves a gap.
		return new Rect(Screen.width/2f - 128, Screen.height/2f  + (buttonRow-3)*buttonRowHeight + buttonPositionModifier, 256f, buttonRowHeight - 16f);
	}//Tiny convenience function for positioning rows of buttuns

	public void DamageVisual(float startOpacity) { //Called by the player when they get hit. Gives the player the visual feedback of the damage
		damageOverlayOpacity = startOpacity; //Sets its opacity to specificed value
	}
}
