/*
 * Tutorial overlay that animates five hint graphics in loops while the game is paused.
 * DisplayTutorial uses the enabled flag, the display type and the play count to decide whether to
 * open the tutorial through the UI controller or go straight to the gameplay countdown. Display
 * starts the loops, pushes the overlay and pauses the game. Hide stops the loops, resumes the game
 * and starts the countdown, so both paths end in CountdownGamePlay. Progress messages are appended
 * to werejustgonnashoveeverythinginhere in the saved data.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

[DisallowMultipleComponent]
public class UITutorial : MonoBehaviour
{
	#region Technical
	#endregion

	UIController _uiController;
	UICountdown _uiCountdown;
	UIAnimator _uiAnimator;

	#region Settings
	/// <summary>
	/// FirstLaunch shows the tutorial only while GamePlayCounter is at most 1. Always shows it
	/// before every play.
	/// </summary>
	enum DisplayType
	{
		FirstLaunch,
		Always
	}
	/// <summary>
	/// Odin shows this setting in the inspector only when _tutorialEnabled is true.
	/// </summary>
	[ShowIf ("_tutorialEnabled", true)]
	[SerializeField] DisplayType _displayType;
	#endregion

	#region Tutorial
	[SerializeField] RectTransform _paddleDragRectTransform;
	[SerializeField] RectTransform _fingerDragRectTransform;
	[SerializeField] RectTransform _ballBounceRectTransform;
	[SerializeField] RectTransform _healthbarRectTransform;
	[SerializeField] RectTransform _ballCollectRectTransform;
	#endregion

	[SerializeField] bool _tutorialEnabled = true;

	#region Monobehaviour Callbacks
	void Awake ()
	{
		_uiController = FindObjectOfType<UIController> ();
		_uiCountdown = FindObjectOfType<UICountdown> ();
		_uiAnimator = GetComponent<UIAnimator> ();
	}

	void Start ()
	{
	}
	#endregion

	#region Functions
	public void Display (bool displayUIBackground)
	{
        // Each log append in Display is saved right away.
        SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "starting tutorial animation\n";
        SaveGameController.Instance.SaveGame();
        // Each tween moves to its target over one second and back, forever (-1 loops, Yoyo).
        // SetUpdate(true) runs the tweens on unscaled time, so they keep playing regardless of
        // Time.timeScale. Hide kills these tweens before the next Display starts them again.
        _paddleDragRectTransform.DOAnchorPosX (20, 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
		_fingerDragRectTransform.DOAnchorPosX (-30, 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
		_ballBounceRectTransform.DOAnchorPos (new Vector2 (55, 92), 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
		_healthbarRectTransform.DOScaleX (0.6f, 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
		_healthbarRectTransform.DOAnchorPosX (35, 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
		_ballCollectRectTransform.DOAnchorPosY (4.6f, 1).SetUpdate (true).SetLoops (-1, LoopType.Yoyo);
        SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "done tutorial animation \n";
        SaveGameController.Instance.SaveGame();
        if (displayUIBackground) {
			_uiAnimator.DisplayBackgroundAnimation ();
		}
		_uiAnimator.DisplayAnimation ();
		_uiController.PushUI (UIController.UIType.Tutorial);
		// The game is paused only after the overlay is pushed, and Hide resumes it.
		GameController.Instance.PauseGame ();
		UnityAnalyticsController.Instance.TriggerEvent ("UITutorial");
	}

	public void Hide (bool hideUIBackground)
	{
		if (hideUIBackground) {
			_uiAnimator.HideBackgroundAnimation ();
		} else {
			_uiController.SetUIBackgroundToPreviousUI ();
		}
		_uiAnimator.HideAnimation ();
		_uiController.PopUI ();
		// The looping hints go back to where they began and stop; Display starts them again.
		foreach (RectTransform hint in new [] { _paddleDragRectTransform, _fingerDragRectTransform, _ballBounceRectTransform, _healthbarRectTransform, _ballCollectRectTransform }) {
			hint.DORewind ();
			hint.DOKill ();
		}

		// Play resumes and then the countdown starts, the same step DisplayTutorial takes when the
		// tutorial is skipped.
		GameController.Instance.ResumeGame ();
		_uiCountdown.CountdownGamePlay ();
	}

	/// <summary>
	/// Entry point before play: shows the tutorial or goes straight to the countdown. When disabled
	/// it goes straight to the countdown.
	/// </summary>
	public void DisplayTutorial ()
	{
		if (!_tutorialEnabled) {
			_uiCountdown.CountdownGamePlay ();
			return;
		}
        // These appends are stored only when a later SaveGame call writes the data.
        SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "after if in DisplayTutorial \n";
        if (_displayType == DisplayType.FirstLaunch) {
            SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "in if statement DisplayTutorial \n";
            // Example: with GamePlayCounter at 2 the tutorial is skipped and the countdown starts
            // at once.
            if (GameController.Instance.GamePlayCounter <= 1) {
                SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "before calling UiController UITutorial \n";
                _uiController.UITutorial ();
                SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "after calling UiController UITutorial \n";
            } else {
				_uiCountdown.CountdownGamePlay ();
			}
		} else if (_displayType == DisplayType.Always) {
            SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "in else if statement DisplayTutorial \n";
            // Always opens the tutorial before every play, and the countdown then comes from Hide.
            _uiController.UITutorial ();
            SaveGameController.Instance.SaveGameData.werejustgonnashoveeverythinginhere += "ain else if statement DisplayTutorial\n";
        }
    }
	#endregion
}
