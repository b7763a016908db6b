using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows a short message and hides it again after a while.
/// </summary>
[DisallowMultipleComponent]
public class UIInfo : MonoBehaviour
{
	#region Technical
	#endregion

	[SerializeField] TextMeshProUGUI _infoText;

	float _displayTime = 1.5f;
	Coroutine _hideCoroutine;

	#region Functions
	public void FailedCoinPurchase ()
	{
		_infoText.text = "NOT ENOUGH COINS";
		_infoText.gameObject.SetActive (true);

		// A new message restarts the wait.
		if (_hideCoroutine != null) {
			StopCoroutine (_hideCoroutine);
		}
		_hideCoroutine = StartCoroutine (HideAfterDelay ());
	}

	IEnumerator HideAfterDelay ()
	{
		yield return new WaitForSeconds (_displayTime);
		_infoText.gameObject.SetActive (false);
	}
	#endregion
}
