using System;
using System.IO;
using UnityEngine;

public static class Program {

	// dotnet run --project host -- [Menu|Game|Finish]; the save and the settings land in the current folder
	public static void Main (string[] args) {
		Host.Start(Directory.GetCurrentDirectory(), args.Length > 0 ? args[0] : "Menu");
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine()) != null) {
			Host.Run(line);
		}
		// The end of input closes the window
		Host.Quit();
	}
}
