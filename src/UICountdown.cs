using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Counts 3, 2, 1 before play, then starts the game.
/// </summary>
[DisallowMultipleComponent]
public class UICountdown : MonoBehaviour
{
	#region Technical
	#endregion

	UIController _uiController;
	WorldController _worldController;

	[SerializeField] TextMeshProUGUI _countdownText;

	#region Monobehaviour Callbacks
	void Awake ()
	{
		_uiController = FindObjectOfType<UIController> ();
		_worldController = FindObjectOfType<WorldController> ();
	}
	#endregion

	#region Functions
	public void CountdownGamePlay ()
	{
		StartCoroutine (Countdown ());
	}

	IEnumerator Countdown ()
	{
		_countdownText.gameObject.SetActive (true);
		for (int i = 3; i > 0; i--) {
			_countdownText.text = i.ToString ();
			yield return new WaitForSeconds (1f);
		}
		_countdownText.gameObject.SetActive (false);

		// Playing again from the game-continue panel closes it, so Game is on top again.
		if (_uiController.ActiveUI == UIController.UIType.GameContinue) {
			_uiController.UIHide ();
		} else {
			_uiController.PushUI (UIController.UIType.Game);
		}
		GameController.Instance.IncrementGamePlayCounter ();
		_worldController.StartGame ();
	}
	#endregion
}
