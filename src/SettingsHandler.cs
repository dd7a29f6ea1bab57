using UnityEngine;
using System.IO;

/// <summary>
/// Writes the settings that the options menus change to a file in the data folder, one name=value
/// a line.
/// </summary>
public static class SettingsHandler {

	public static void SaveSettings(string fileName) {
		// Brightness is kept by the scene's GUI handler, so one must exist
		GUIHandler gui = (GUIHandler)Object.FindObjectOfType(typeof(GUIHandler));
		string settings = "qualityLevel=" + QualitySettings.GetQualityLevel() + "\n"
			+ "masterTextureLimit=" + QualitySettings.masterTextureLimit + "\n"
			+ "screenWidth=" + Screen.width + "\n"
			+ "screenHeight=" + Screen.height + "\n"
			+ "fullScreen=" + Screen.fullScreen + "\n"
			+ "brightness=" + gui.brightness + "\n";
		File.WriteAllText(Application.dataPath + "/" + fileName, settings);
	}
}
