using UnityEngine;

/// <summary>
/// Singleton that plays the clip set for each sound effect on its AudioSource.
/// </summary>
[DisallowMultipleComponent]
public class AudioController : MonoBehaviour
{
	#region [Singleton]
	public static AudioController Instance;
	#endregion

	#region [Enum]
	public enum SoundEffectType
	{
		ButtonClick,
		FloorCollision,
		HoopCollect
	}
	#endregion

	#region [Serialize Fields]
	[SerializeField]
	private AudioClip _buttonClickAudioClip;

	[SerializeField]
	private AudioClip _floorCollisionAudioClip;

	[SerializeField]
	private AudioClip _hoopCollectAudioClip;
	#endregion

	#region [Member Variables]
	private AudioSource _audioSource;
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

		_audioSource = GetComponent<AudioSource>();
	}
	#endregion

	#region [Methods]
	public void PlaySoundEffect(SoundEffectType soundEffectType)
	{
		if(soundEffectType == SoundEffectType.ButtonClick)
		{
			_audioSource.PlayOneShot(_buttonClickAudioClip);
		}
		else if(soundEffectType == SoundEffectType.FloorCollision)
		{
			_audioSource.PlayOneShot(_floorCollisionAudioClip);
		}
		else if(soundEffectType == SoundEffectType.HoopCollect)
		{
			_audioSource.PlayOneShot(_hoopCollectAudioClip);
		}
	}
	#endregion
}
