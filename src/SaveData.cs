using UnityEngine;
using System.Runtime.Serialization;
using System.Security.Permissions;

/// <summary>
/// Save file layout: player position and health plus the game state.
/// </summary>
[ System.Serializable ]
public class SaveData : ISerializable {
    //ISerializable is implemented so values are read and written by name,
    //which keeps save files readable across versions.

   
    //Player's ObjectData
    public float playerPosX;
    public float playerPosY;
    public float playerPosZ;
    
    //Player stats
    public int gameState;
    public int playerHealth;
    
    public SaveData() {
    }

    /// <summary>
    /// Deserialization constructor; every key must exist in the file or GetValue throws, so new
    /// fields break reading older saves.
    /// </summary>
    public SaveData(SerializationInfo info, StreamingContext ctxt ) {
        playerPosX = (float)info.GetValue("PlayerPositionX", typeof(float));
        playerPosY = (float)info.GetValue("PlayerPositionY", typeof(float));
        playerPosZ = (float)info.GetValue("PlayerPositionZ", typeof(float));
        
        gameState = (int)info.GetValue("GameState", typeof(int));
        playerHealth = (int)info.GetValue("PlayerHealth", typeof(int));
    }
    
    // Add values if the file needs to know them.
    public void GetObjectData(SerializationInfo info, StreamingContext ctxt ) {
        info.AddValue("PlayerPositionX", playerPosX);
        info.AddValue("PlayerPositionY", playerPosY);
        info.AddValue("PlayerPositionZ", playerPosZ);
        
        info.AddValue("GameState", gameState);
        info.AddValue("PlayerHealth", playerHealth);
    }

}
