// Stand-in for Easy Mobile's cloud saved games (EasyMobile.GameServices.SavedGames): one file a saved game.
using System;
using System.IO;
using UnityEngine;

namespace EasyMobile {
	public class SavedGame {
		public string Name { get; private set; }

		internal SavedGame(string name) { Name = name; }
	}

	public static class GameServices {
		public static class SavedGames {
			public static void OpenWithAutomaticConflictResolution(string name, Action<SavedGame, string> callback) {
				callback(new SavedGame(name), null);
			}

			public static void WriteSavedGameData(SavedGame savedGame, byte[] data, Action<SavedGame, string> callback) {
				Directory.CreateDirectory(Host.CloudPath);
				File.WriteAllBytes(FileOf(savedGame), data);
				callback(savedGame, null);
			}

			// A saved game never written reads as empty data.
			public static void ReadSavedGameData(SavedGame savedGame, Action<SavedGame, byte[], string> callback) {
				string path = FileOf(savedGame);
				callback(savedGame, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0], null);
			}

			private static string FileOf(SavedGame savedGame) { return Path.Combine(Host.CloudPath, savedGame.Name); }
		}
	}
}
