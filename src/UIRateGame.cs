/*
 * Shows a rating prompt where the player drags a slider to pick one to five stars, then sends them
 * to the store page or to a feedback email. Display goes ahead only when CanDisplay passes, which
 * reads the enabled flag, the next show time and the play count from the saved game data. The
 * slider listener added in Awake turns the slider value into five star flags, colours the star
 * images and enables submit once at least one star is picked. Yes turns the prompt off for good,
 * No pushes the next show time a day ahead, and Hide resets the stars and slider for the next
 * showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using DG.Tweening;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

[DisallowMultipleComponent]
public class UIRateGame : MonoBehaviour
{
	#region Technical
	#endregion

	/// <summary>
	/// Found in Awake. Display pushes this prompt onto its UI stack, Hide pops it, and Yes and No
	/// close the prompt through it.
	/// </summary>
	UIController _uiController;
	UIAnimator _uiAnimator;

	#region Android
	[TitleGroup ("Android")]
	[SerializeField] GameObject _androidGameObject;

	[SerializeField] Image _androidIconImage;
	[SerializeField] TMPro.TextMeshProUGUI _androidTitleText;

	[SerializeField] Image _androidFirstStarImage;
	[SerializeField] Image _androidSecondStarImage;
	[SerializeField] Image _androidThirdStarImage;
	[SerializeField] Image _androidFourthStarImage;
	[SerializeField] Image _androidFifthStarImage;

	[SerializeField] Slider _androidStarSlider;

	[SerializeField] Button _androidSubmitButton;

	/// <summary>
	/// Second button that carries the submit label. Awake reads its text component, and it is
	/// enabled and disabled together with _androidSubmitButton.
	/// </summary>
	[SerializeField] Button _androidSubmitButtonTextButton;
	TMPro.TextMeshProUGUI _androidSubmitText;

	/// <summary>
	/// Star flags set by AndroidSliderValueChangeCheck. Yes reads the first three to choose between
	/// store and feedback, and Hide clears all five.
	/// </summary>
	bool _firstStarEnabled;
	bool _secondStarEnabled;
	bool _thirdStarEnabled;
	bool _fourthStarEnabled;
	bool _fifthStarEnabled;
	#endregion

	#region Monobehaviour Callbacks
	void Awake ()
	{
		_uiController = FindObjectOfType<UIController> ();
		_uiAnimator = GetComponent<UIAnimator> ();

		_androidIconImage.sprite = GameController.Instance.DefaultIconRoundedSprite;
		_androidTitleText.text = "Enjoying " + Application.productName + "?";
		_androidSubmitText = _androidSubmitButtonTextButton.GetComponent<TMPro.TextMeshProUGUI> ();
		// Submit starts disabled and in the off colour until the slider picks a star.
		_androidSubmitText.color = ColorExtension.HexToColor ("#DBDBDBFF");

		// The float passed in is ignored, because the check reads _androidStarSlider.value itself.
		_androidStarSlider.onValueChanged.AddListener ((float a) => { AndroidSliderValueChangeCheck (); });
		_androidSubmitButton.interactable = false;
		_androidSubmitButtonTextButton.interactable = false;

		// The star panel is shown in the Windows editor, on Android and on WSA, and hidden on
		// iPhone. On any other platform its active state is left as set in the scene.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android) {
			_androidGameObject.SetActive (true);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_androidGameObject.SetActive (false);
		} else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86) {
			_androidGameObject.SetActive (true);
		}
	}

	void Start ()
	{
	}
	#endregion

	#region Functions
	public void Display (bool displayUIBackground)
	{
		// Callers can call Display unconditionally, because it silently does nothing while any
		// gate in CanDisplay fails.
		if (!CanDisplay ()) {
			return;
		}

		if (displayUIBackground) {
			_uiAnimator.DisplayBackgroundAnimation ();
		}
		_uiAnimator.DisplayAnimation ();
		_uiController.PushUI (UIController.UIType.RateGame);
		UnityAnalyticsController.Instance.TriggerEvent ("UIRateGame");
	}

	public void Hide (bool hideUIBackground)
	{
		// When the background stays, it is switched back to the one for the UI below this one on
		// the stack.
		if (hideUIBackground) {
			_uiAnimator.HideBackgroundAnimation ();
		} else {
			_uiController.SetUIBackgroundToPreviousUI ();
		}
		_uiAnimator.HideAnimation ();
		_uiController.PopUI ();

		_firstStarEnabled = false;
		_secondStarEnabled = false;
		_thirdStarEnabled = false;
		_fourthStarEnabled = false;
		_fifthStarEnabled = false;

		_androidSubmitText.color = ColorExtension.HexToColor ("#DBDBDBFF");
		// Setting the slider back to zero fires the listener from Awake when the value changes,
		// which puts the stars back to the off colour.
		_androidStarSlider.value = 0f;
		_androidSubmitButton.interactable = false;
		_androidSubmitButtonTextButton.interactable = false;
	}

	public bool CanDisplay ()
	{
		// Gates are checked in order. WSA never shows the prompt, then come the saved enabled
		// flag, the next show time and the play count.
		if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86) {
			return false;
		}

		if (!SaveGameController.Instance.SaveGameData.UIRateGameEnabled) {
			return false;
		}

		// UIRateGameNextShowTime is stored as ticks. A time already passed gives a negative
		// difference that is clamped to zero, so only a time still in the future blocks the
		// prompt. Example: pressing No at 10:00 blocks it until 10:00 the next day.
		DateTime now = DateTime.Now;
		DateTime nextShowTime = new DateTime (SaveGameController.Instance.SaveGameData.UIRateGameNextShowTime);
		TimeSpan diff = nextShowTime - now;
		float countdown = (float)diff.TotalMinutes;
		if (diff.TotalMinutes < 0) {
			countdown = 0;
		}
		if (countdown > 0) {
			return false;
		}

		// At least five plays must be counted, so with GamePlayCounter at 4 the prompt stays
		// hidden.
		if (GameController.Instance.GamePlayCounter < 5) {
			return false;
		}

		return true;
	}

	public void UIRateGameDisplayIOS ()
	{
	}

	public void Yes ()
	{
		AudioController.Instance.PlaySoundEffect (AudioController.SoundEffectType.ButtonClick);
		UnityAnalyticsController.Instance.TriggerEvent ("UIRateGameButtonYes");

		// Three or more stars count as positive. A slider at 0.5 sets the first three flags and
		// opens the store, while 0.3 sets only two and opens feedback.
		if (_firstStarEnabled && _secondStarEnabled && _thirdStarEnabled) {
			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android) {
				Application.OpenURL (GameController.Instance.AndroidURL);
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// On iPhone the review action is appended as an extra query parameter to the store
				// URL.
				Application.OpenURL (GameController.Instance.IOSURL + "&action=write-review");
			} else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86) {
				Application.OpenURL (GameController.Instance.AndroidURL);
			}
		} else {
			// Feedback goes out as a mailto link. The subject names the product, the platform and
			// the saved version. Both subject and body are escaped so that spaces and symbols
			// survive in the URL.
			string email = "feedback@games.example";
			string subject = string.Empty;
			string body = "Please tell us your issue: ";

			if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.Android) {
				subject = Application.productName + " Issue - Android V" + SaveGameController.Instance.SaveGameData.Version;
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				subject = Application.productName + " Issue - iOS V" + SaveGameController.Instance.SaveGameData.Version;
			} else if (Application.platform == RuntimePlatform.WSAPlayerARM || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerX86) {
				subject = Application.productName + " Issue - WSA V" + SaveGameController.Instance.SaveGameData.Version;
			}

			Application.OpenURL ("mailto:" + email + "?subject=" + Uri.EscapeDataString (subject) + "&body=" + Uri.EscapeDataString (body));
		}

		// After this answer the prompt stays off for good, so CanDisplay returns false from now
		// on.
		SaveGameController.Instance.SaveGameData.UIRateGameEnabled = false;
		SaveGameController.Instance.SaveGame ();

		_uiController.UIHide ();
	}

	public void No ()
	{
		DateTime dateTime = DateTime.Now;
		// 60 × 24 minutes, so the prompt waits a full day before CanDisplay can pass again. The
		// enabled flag is left on.
		dateTime = dateTime.AddMinutes (60.0 * 24.0);
		SaveGameController.Instance.SaveGameData.UIRateGameNextShowTime = dateTime.Ticks;
		SaveGameController.Instance.SaveGame ();

		_uiController.UIHide ();
	}

	public void AndroidSliderValueChangeCheck ()
	{
		// Thresholds map the 0 to 1 slider to stars. Up to 0.001 is none, then 0.16, 0.40, 0.63
		// and 0.85 bound one to four stars, and anything higher is five. Example: 0.7 falls in the
		// 0.85 band and lights four.
		if (_androidStarSlider.value <= 0.001f) {
			_firstStarEnabled = false;
			_secondStarEnabled = false;
			_thirdStarEnabled = false;
			_fourthStarEnabled = false;
			_fifthStarEnabled = false;

			// With no star picked, submit is disabled again so a zero rating cannot be sent.
			_androidSubmitButton.interactable = false;
			_androidSubmitButtonTextButton.interactable = false;
			_androidSubmitText.color = ColorExtension.HexToColor ("#DBDBDBFF");
		} else if (_androidStarSlider.value <= 0.16f) {
			_firstStarEnabled = true;
			_secondStarEnabled = false;
			_thirdStarEnabled = false;
			_fourthStarEnabled = false;
			_fifthStarEnabled = false;

			_androidSubmitButton.interactable = true;
			_androidSubmitButtonTextButton.interactable = true;
			_androidSubmitText.color = ColorExtension.HexToColor ("#009688FF");
		} else if (_androidStarSlider.value <= 0.40f) {
			_firstStarEnabled = true;
			_secondStarEnabled = true;
			_thirdStarEnabled = false;
			_fourthStarEnabled = false;
			_fifthStarEnabled = false;

			_androidSubmitButton.interactable = true;
			_androidSubmitButtonTextButton.interactable = true;
			_androidSubmitText.color = ColorExtension.HexToColor ("#009688FF");
		} else if (_androidStarSlider.value <= 0.63f) {
			_firstStarEnabled = true;
			_secondStarEnabled = true;
			_thirdStarEnabled = true;
			_fourthStarEnabled = false;
			_fifthStarEnabled = false;

			_androidSubmitButton.interactable = true;
			_androidSubmitButtonTextButton.interactable = true;
			_androidSubmitText.color = ColorExtension.HexToColor ("#009688FF");
		} else if (_androidStarSlider.value <= 0.85f) {
			_firstStarEnabled = true;
			_secondStarEnabled = true;
			_thirdStarEnabled = true;
			_fourthStarEnabled = true;
			_fifthStarEnabled = false;

			_androidSubmitButton.interactable = true;
			_androidSubmitButtonTextButton.interactable = true;
			_androidSubmitText.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_firstStarEnabled = true;
			_secondStarEnabled = true;
			_thirdStarEnabled = true;
			_fourthStarEnabled = true;
			_fifthStarEnabled = true;

			_androidSubmitButton.interactable = true;
			_androidSubmitButtonTextButton.interactable = true;
			_androidSubmitText.color = ColorExtension.HexToColor ("#009688FF");
		} 

		// Each star image takes the on colour when its flag is set and the off colour otherwise.
		if (_firstStarEnabled) {
			_androidFirstStarImage.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_androidFirstStarImage.color = ColorExtension.HexToColor ("#DBDBDBFF");
		}
		if (_secondStarEnabled) {
			_androidSecondStarImage.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_androidSecondStarImage.color = ColorExtension.HexToColor ("#DBDBDBFF");
		}
		if (_thirdStarEnabled) {
			_androidThirdStarImage.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_androidThirdStarImage.color = ColorExtension.HexToColor ("#DBDBDBFF");
		}
		if (_fourthStarEnabled) {
			_androidFourthStarImage.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_androidFourthStarImage.color = ColorExtension.HexToColor ("#DBDBDBFF");
		}
		if (_fifthStarEnabled) {
			_androidFifthStarImage.color = ColorExtension.HexToColor ("#009688FF");
		} else {
			_androidFifthStarImage.color = ColorExtension.HexToColor ("#DBDBDBFF");
		}
	}
	#endregion
}
