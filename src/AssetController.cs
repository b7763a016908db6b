using UnityEngine;

/// <summary>
/// Singleton holding the sprites and prefabs of the scene's SpriteAsset.
/// </summary>
[DisallowMultipleComponent]
public class AssetController : MonoBehaviour
{
	#region [Singleton]
	public static AssetController Instance;
	#endregion

	#region [Serialize Fields]
	[SerializeField]
	private SpriteAsset _spriteAsset;
	#endregion

	#region [Properties]
	public SpriteAsset SpriteAsset
	{
		get { return _spriteAsset; }
		private set { _spriteAsset = value; }
	}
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
	}
	#endregion
}
