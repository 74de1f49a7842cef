using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the player's data as JSON in the persistent data folder. Load with no file yet gives a new
/// PlayerData, whose null lists GameManager.ResetupLists fills.
/// </summary>
public static class Persistency
{
	static string FilePath {
		get { return Path.Combine(Application.persistentDataPath, "playerData.json"); }
	}

	public static PlayerData Load () {
		if (!File.Exists(FilePath)) {
			return new PlayerData();
		}
		return JsonUtility.FromJson<PlayerData>(File.ReadAllText(FilePath));
	}

	public static void Save (PlayerData data) {
		File.WriteAllText(FilePath, JsonUtility.ToJson(data));
	}

	public static void Delete () {
		if (File.Exists(FilePath)) {
			File.Delete(FilePath);
		}
	}
}
