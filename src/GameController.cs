/*
 * A persistent singleton for app-wide settings and helpers. Awake keeps the first instance across
 * scene loads, and Start applies the chosen frame-rate cap and the multi-touch flag. Other code
 * calls in to count plays and game overs, pause through the time scale, vibrate, shake the camera,
 * open the store page or check connectivity. Store URLs, ad IDs and the default icon are Inspector
 * fields exposed through read-only properties, and CheckGameControllerBeforePublish logs an error
 * for each one left unset. Camera shakes share the _shakingCamera flag, which ShakeCamera sets and
 * DoneShaking clears when the tween finishes.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent]
public class GameController : MonoBehaviour 
{
	#region [Singleton]
	public static GameController Instance;
	#endregion

	#region [Enum]
	public enum TargetFrameRateType
	{
		Uncapped,
		ThirtyFramesPerSecond,
		SixtyFramesPerSecond
	}
    #endregion
    
    #region [Serialize Fields]

    /// <summary>
    /// Only the Increment methods change these counters. They live on this persistent object, so
    /// they count across scene loads, but nothing here writes them to save data.
    /// </summary>
    [ReadOnly]
    [SerializeField]
	private int _gamePlayCounter;

	[ReadOnly]
	[SerializeField]
	private int _gameOverCounter;

	[TitleGroup("General Game Info")]
    [SerializeField]
    private TargetFrameRateType _targetFrameRate = TargetFrameRateType.SixtyFramesPerSecond;

	[SerializeField]
	private bool _multiTouchEnabled = true;

    [TitleGroup("Universal Windows Platform Info")]

	[SerializeField]
	private string _uwpMicrosoftAdBannerAdUnitId;

	[SerializeField]
	private string _uwpMicrosoftAdBannerApplicationId;

	[TitleGroup("Store Page Info")]

	[SerializeField]
	private Sprite _defaultIconRoundedSprite;

	[SerializeField]
	private string _androidURL;

	[SerializeField]
	private string _iOSURL;

	#endregion

	#region [Properties]
	public int GamePlayCounter
	{
		get { return _gamePlayCounter; }
		private set { _gamePlayCounter = value; }
	}

	public int GameOverCounter
	{
		get { return _gameOverCounter; }
		private set { _gameOverCounter = value; }
	}
	public string UWPMicrosoftAdBannerAdUnitId
	{
		get { return _uwpMicrosoftAdBannerAdUnitId; }
		private set { _uwpMicrosoftAdBannerAdUnitId = value; }
	}

	public string UWPMicrosoftAdBannerApplicationId
	{
		get { return _uwpMicrosoftAdBannerApplicationId; }
		private set { _uwpMicrosoftAdBannerApplicationId = value; }
	}

	public Sprite DefaultIconRoundedSprite
    {
        get { return _defaultIconRoundedSprite; }
        private set { _defaultIconRoundedSprite = value; }
    }

	public string AndroidURL
	{
		get { return _androidURL; }
		private set { _androidURL = value; }
	}

	public string IOSURL
	{
		get { return _iOSURL; }
		private set { _iOSURL = value; }
	}
	#endregion
	
	#region [Member Variables]
	private bool _shakingCamera;
	#endregion
	
	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()	
	{
		// Set Singleton.
		if(Instance == null)
		{ 
			// The first instance survives scene loads. A later duplicate destroys its own
			// GameObject and returns before anything else in Awake runs.
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != Instance)
		{
			Destroy(gameObject);
			return;
		}
	}
	

	// Use this for initialization.
	private void Start() 
	{
		// Set Target Frame Rate.
		if(_targetFrameRate == TargetFrameRateType.ThirtyFramesPerSecond)
		{
			// A nonzero vSyncCount makes frame pacing follow vertical sync, and 2 waits for every
			// second blank, giving 30 fps on a 60 Hz display. For sixty, vsync is turned off so
			// that the targetFrameRate of 60 applies. Uncapped sets neither value and leaves the
			// defaults.
			Application.targetFrameRate = 30;
			QualitySettings.vSyncCount = 2;
		}
		else if(_targetFrameRate == TargetFrameRateType.SixtyFramesPerSecond)
		{
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 0;
		}

		Input.multiTouchEnabled = _multiTouchEnabled;
	}
	#endregion

	#region [Methods]
	public void IncrementGamePlayCounter()
	{
		_gamePlayCounter++;
	}

	public void IncrementGameOverCounter()
	{
		_gameOverCounter++;
	}

	public void PauseGame()
	{ 
		// A timeScale of 0 stops scaled time, so anything driven by Time.deltaTime, such as the
		// hoop's health drain, halts until ResumeGame restores 1.
		Time.timeScale = 0;
	}

	public void ResumeGame()
	{
		Time.timeScale = 1;
	}

	public void Vibrate()
	{
		// Vibration follows the player's saved setting; when it is off, the call does nothing.
		if(SaveGameController.Instance.SaveGameData.VibrateEnabled)
		{
			Handheld.Vibrate();
		}
	}

	/// <summary>
	/// A second shake is blocked until DOTween's OnComplete calls DoneShaking, so overlapping
	/// requests are dropped, not queued.
	/// </summary>
	public void ShakeCamera(float duration, float strength, int vibrato, float randomness)
	{
		// Camera is already shaking; prevent overlap.
		if(_shakingCamera)
		{
			return;
		}

		// Label camera is shaking.
		_shakingCamera = true;

		// Shake camera.
		Camera camera = Camera.main;
		camera.DOShakePosition(duration, strength, vibrato, randomness)
			  .OnComplete(DoneShaking);
	}

	public void RateGame()
    {
        // The click sound and the analytics event fire on every platform, even when no URL is
        // opened below.
        AudioController.Instance.PlaySoundEffect(AudioController.SoundEffectType.ButtonClick);
        UnityAnalyticsController.Instance.TriggerEvent("UIButtonRateGame");

        // The Windows Editor and the UWP players open the Android URL. iOS appends the review
        // action with "&", so the configured iOS URL needs to carry a query string already. Any
        // other platform opens nothing.
        if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Application.OpenURL(AndroidURL);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL($"{IOSURL}&action=write-review");
        }
        else if(Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86)
        {
            Application.OpenURL(AndroidURL);
        }
    }

	public bool CheckInternetAvailability()
	{
		// Reports the device's reachability state, not a live connection test; both carrier data
		// and a local network count as available.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			return true;
		}

		return false;
	}

	public void SetDefaultIcon(Sprite defaultIconSprite)
	{
		_defaultIconRoundedSprite = defaultIconSprite;
	}

	/// <summary>
	/// Logs one error per unset publish value and stops nothing itself, so all problems show in a
	/// single pass.
	/// </summary>
	public void CheckGameControllerBeforePublish()
	{
		// Default Icon Rounded.
		if(_defaultIconRoundedSprite == null)
		{
			Debug.LogError("Build Error - Default Icon Rounded not setup properly (_Art/DefaultIcon/DefaultIconRounded.png file path required).\nWill fail publish build.");
		}

		// Microsoft UWP Ad Unit ID.
		if(_uwpMicrosoftAdBannerAdUnitId.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - UWP Microsoft Advertising Banner Ad Unit ID not setup properly.\nWill fail UWP publish build.");
		}

		// Microsoft UWP Application ID.
		if(_uwpMicrosoftAdBannerApplicationId.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - UWP Microsoft Advertising Banner Application ID not setup properly.\nWill fail UWP publish build.");
		}

		// Android URL.
		if(_androidURL.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - Android store page URL not setup properly.\nWill fail android publish build.");
		}

		// iOS URL.
		if(_iOSURL.IsNullOrEmpty())
		{
			Debug.LogError("Build Error - iOS store page URL not setup properly.\nWill fail iOS publish build.");
		}
	}

	public string NumberToStringCommaNumber(int number)
	{
		// The n0 format adds group separators and drops decimals using the current culture, so
		// 1234567 becomes "1,234,567" under en-US.
		return string.Format("{0:n0}", number);
	}
	#endregion
	#region [Event Handlers]
	private void DoneShaking()
	{
		_shakingCamera = false;
	}
	#endregion
}
