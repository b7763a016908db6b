using System.IO;
using UnityEngine;

/// <summary>
/// Persistent singleton that loads the saved game data at start and writes it as JSON on SaveGame.
/// </summary>
[DisallowMultipleComponent]
public class SaveGameController : MonoBehaviour
{
	#region [Singleton]
	public static SaveGameController Instance;
	#endregion

	#region [Properties]
	public SaveGameData SaveGameData
	{
		get { return _saveGameData; }
		private set { _saveGameData = value; }
	}
	#endregion

	#region [Member Variables]
	private SaveGameData _saveGameData;
	private string _saveFilePath;
	#endregion

	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{
		// Set Singleton.
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != Instance)
		{
			Destroy(gameObject);
			return;
		}

		// One file under the persistent data path, so the data survives a restart.
		_saveFilePath = Path.Combine(Application.persistentDataPath, "SaveGameData.json");
		if(File.Exists(_saveFilePath))
		{
			SaveGameData = JsonUtility.FromJson<SaveGameData>(File.ReadAllText(_saveFilePath));
		}
		else
		{
			SaveGameData = new SaveGameData();
		}
		SaveGameData.Version = Application.version;
	}
	#endregion

	#region [Methods]
	public void SaveGame()
	{
		File.WriteAllText(_saveFilePath, JsonUtility.ToJson(SaveGameData));
	}
	#endregion
}
