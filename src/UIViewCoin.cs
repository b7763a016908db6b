/*
 * Shows the saved coin total and animates the label counting from the value it shows to the saved
 * total over a given time.
 */
using System.Collections;
using UnityEngine;
using TMPro;

#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

[DisallowMultipleComponent]
public class UIViewCoin : MonoBehaviour
{
	#region Technical
	#endregion

	[SerializeField] TextMeshProUGUI _coinText;

	/// <summary>
	/// Value currently shown. A new count starts from here, even when an earlier count was cut off
	/// midway.
	/// </summary>
	int _coinAmount;

	#region Monobehaviour Callbacks
	void Awake ()
	{
	}

	void Start ()
	{
		_coinText.text = string.Format ("{0:n0}", SaveGameController.Instance.SaveGameData.Coin);
		_coinAmount = SaveGameController.Instance.SaveGameData.Coin;
	}
	#endregion

	#region Functions
	public void UpdateCoinText (float duration)
	{
		// Only one count runs at a time, so a new request cancels the running one.
		StopAllCoroutines ();
		StartCoroutine (CoinCountToTarget (SaveGameController.Instance.SaveGameData.Coin, duration));
	}

	IEnumerator CoinCountToTarget (int targetAmount, float duration)
	{
		int startAmount = _coinAmount;
		{
			float timer = 0.0f;
			// With a duration of 0 the loop is skipped and the total shows at once. Example:
			// counting from 100 to 200 over 1 second shows 150 at half a second.
			while (timer < duration) {
				float progress = timer / duration;
				_coinAmount = (int)Mathf.Lerp (startAmount, targetAmount, progress);
				_coinText.text = string.Format ("{0:n0}", _coinAmount);
				yield return null;
				timer += Time.deltaTime;
			}
		}
		_coinAmount = targetAmount;
		_coinText.text = string.Format ("{0:n0}", _coinAmount);
	}
	#endregion
}
