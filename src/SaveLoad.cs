/*
 * Saves and loads the player's position, health and game state through a BinaryFormatter.
 * VersionDeserializationBinder lets that formatter build only SaveData. The overloads without
 * parameters use a file inside the application's data folder.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveLoad {
	//a binary format for saving progress, and a function to create a new save file
	public static string currentFilePath = Application.dataPath + "/SaveGame.sav";



	public static void Save() {
		Save(currentFilePath);
	}

	public static void Save(string filePath) {
		SaveData toSave = new SaveData();
		Vector3 playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
		toSave.playerPosX = playerPos.x;
		toSave.playerPosY = playerPos.y;
		toSave.playerPosZ = playerPos.z;
		toSave.gameState = Convenience.GetGameState();
		toSave.playerHealth = Convenience.GetPlayerHealth();

		// FileMode.Create overwrites any earlier save.
		Stream data = File.Open(filePath, FileMode.Create);
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new VersionDeserializationBinder();
		bf.Serialize(data, toSave);
		data.Close();
	}

	public static void Load() {
		Load(currentFilePath);
	}

	public static void Load(string filePath) {
		SaveData toLoad = new SaveData();
		
		// With no file, position, health and state stay as they are, but the camera is still fixed
		// below.
		if (File.Exists(filePath)) {
			Stream data = File.Open (filePath, FileMode.Open);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new VersionDeserializationBinder();
			// A save that can't be read still lets go of the file
			try {
				toLoad = (SaveData)bf.Deserialize(data);
			}
			finally {
				data.Close();
			}
			
			// In debug mode the saved position is replaced by the spawn point, while health and
			// game state are still loaded.
			if (Convenience.GetIsDebugMode()) {
				GameObject.FindGameObjectWithTag("Player").transform.position = GameObject.FindGameObjectWithTag("SpawnPoint").transform.position;
			}
			else {
				GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(toLoad.playerPosX, toLoad.playerPosY, toLoad.playerPosZ);
			}

			Convenience.SetPlayerHealth(toLoad.playerHealth);
			Convenience.SetGameState(toLoad.gameState);
		}
		Convenience.FixCameraPosition();
	}
}
