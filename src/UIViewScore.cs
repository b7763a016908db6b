/*
 * Shows the saved score and animates the label counting from the value it shows to the saved score
 * over a given time.
 */
using System.Collections;
using UnityEngine;
using TMPro;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

[DisallowMultipleComponent]
public class UIViewScore : MonoBehaviour
{
	#region Technical
	#endregion

	[SerializeField] TextMeshProUGUI _scoreText;

	/// <summary>
	/// Value currently shown, which is the start point of the next count even if an earlier count
	/// stopped early.
	/// </summary>
	int _scoreAmount;

	#region Monobehaviour Callbacks
	void Awake ()
	{
	}

	void Start ()
	{
		_scoreText.text = string.Format ("{0:n0}", SaveGameController.Instance.SaveGameData.Score);
		_scoreAmount = SaveGameController.Instance.SaveGameData.Score;
	}
	#endregion

	#region Functions
	public void UpdateScoreText (float duration)
	{
		// Cancelling first keeps two counts from writing the label at once.
		StopAllCoroutines ();
		StartCoroutine (ScoreCountToTarget (SaveGameController.Instance.SaveGameData.Score, duration));
	}

	IEnumerator ScoreCountToTarget (int targetAmount, float duration)
	{
		int startAmount = _scoreAmount;
		{
			float timer = 0.0f;
			// A duration of 0 or less skips the loop and sets the final score straight away.
			// Example: counting from 0 to 1000 over 2 seconds shows 250 at half a second.
			while (timer < duration) {
				float progress = timer / duration;
				_scoreAmount = (int)Mathf.Lerp (startAmount, targetAmount, progress);
				_scoreText.text = string.Format ("{0:n0}", _scoreAmount);
				yield return null;
				timer += Time.deltaTime;
			}
		}
		_scoreAmount = targetAmount;
		_scoreText.text = string.Format ("{0:n0}", _scoreAmount);
	}
	#endregion
}
