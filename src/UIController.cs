using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open UIs; ActiveUI is its top. Main is the only entry before the first game.
/// </summary>
[DisallowMultipleComponent]
public class UIController : MonoBehaviour
{
	#region Technical
	#endregion

	public enum UIType
	{
		Main,
		Game,
		Tutorial,
		Shop,
		RateGame,
		GameContinue
	}

	UITutorial _uiTutorial;
	UIShop _uiShop;
	UIRateGame _uiRateGame;

	[SerializeField] UIAnimator _gameContinueUIAnimator;

	List<UIType> _uiStack = new List<UIType> { UIType.Main };

	public UIType ActiveUI {
		get { return _uiStack [_uiStack.Count - 1]; }
	}

	#region Monobehaviour Callbacks
	void Awake ()
	{
		_uiTutorial = FindObjectOfType<UITutorial> ();
		_uiShop = FindObjectOfType<UIShop> ();
		_uiRateGame = FindObjectOfType<UIRateGame> ();
	}
	#endregion

	#region Functions
	public void PushUI (UIType uiType)
	{
		_uiStack.Add (uiType);
	}

	public void PopUI ()
	{
		_uiStack.RemoveAt (_uiStack.Count - 1);
	}

	public void UITutorial ()
	{
		_uiTutorial.Display (true);
	}

	/// <summary>
	/// Closes the panel on top; the background hides only where Main or Game is left under it.
	/// </summary>
	public void UIHide ()
	{
		UIType previousUI = _uiStack [_uiStack.Count - 2];
		bool hideUIBackground = previousUI == UIType.Main || previousUI == UIType.Game;

		if (ActiveUI == UIType.Tutorial) {
			_uiTutorial.Hide (hideUIBackground);
		} else if (ActiveUI == UIType.Shop) {
			_uiShop.Hide (hideUIBackground);
		} else if (ActiveUI == UIType.RateGame) {
			_uiRateGame.Hide (hideUIBackground);
		} else if (ActiveUI == UIType.GameContinue) {
			if (hideUIBackground) {
				_gameContinueUIAnimator.HideBackgroundAnimation ();
			} else {
				SetUIBackgroundToPreviousUI ();
			}
			_gameContinueUIAnimator.HideAnimation ();
			PopUI ();
		}
	}

	/// <summary>
	/// The background stays shown and takes back the colour of the UI under the top one.
	/// </summary>
	public void SetUIBackgroundToPreviousUI ()
	{
		UIAnimator previousUIAnimator = GetUIAnimator (_uiStack [_uiStack.Count - 2]);
		if (previousUIAnimator != null) {
			previousUIAnimator.DisplayBackgroundAnimation ();
		}
	}

	/// <summary>
	/// Called when a game ends: shows the game-continue panel, then counts the game over, adjusts
	/// the fairness value and offers the rate prompt where it may show.
	/// </summary>
	public void UIGameContinue ()
	{
		_gameContinueUIAnimator.DisplayBackgroundAnimation ();
		_gameContinueUIAnimator.DisplayAnimation ();
		PushUI (UIType.GameContinue);

		GameController.Instance.IncrementGameOverCounter ();
		FairnessController.Instance.AdjustFairness ();
		_uiRateGame.Display (false);
	}

	UIAnimator GetUIAnimator (UIType uiType)
	{
		if (uiType == UIType.Tutorial) {
			return _uiTutorial.GetComponent<UIAnimator> ();
		} else if (uiType == UIType.Shop) {
			return _uiShop.GetComponent<UIAnimator> ();
		} else if (uiType == UIType.RateGame) {
			return _uiRateGame.GetComponent<UIAnimator> ();
		} else if (uiType == UIType.GameContinue) {
			return _gameContinueUIAnimator;
		}
		return null;
	}
	#endregion
}
