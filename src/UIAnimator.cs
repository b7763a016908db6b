using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Shows and hides a panel's content and the UI background. All tweens run on unscaled time, so
/// they play while the game is paused.
/// </summary>
[DisallowMultipleComponent]
public class UIAnimator : MonoBehaviour
{
	#region Technical
	#endregion

	[SerializeField] GameObject _contentGameObject;
	/// <summary>
	/// The full-screen UI background behind the panels, shared by every panel's UIAnimator.
	/// </summary>
	[SerializeField] Image _uiBackgroundImage;
	[SerializeField] Color _backgroundColor = new Color (0f, 0f, 0f, 0.8f);

	float _duration = 0.25f;

	#region Functions
	public void DisplayAnimation ()
	{
		_contentGameObject.SetActive (true);
		_contentGameObject.transform.localScale = Vector3.zero;
		_contentGameObject.transform.DOScale (1f, _duration).SetEase (Ease.OutCubic).SetUpdate (true);
	}

	/// <summary>
	/// Scales the content out and deactivates it when done.
	/// </summary>
	public void HideAnimation ()
	{
		_contentGameObject.transform.DOScale (0f, _duration).SetUpdate (true).OnComplete (() => _contentGameObject.SetActive (false));
	}

	public void DisplayBackgroundAnimation ()
	{
		_uiBackgroundImage.gameObject.SetActive (true);
		_uiBackgroundImage.DOColor (_backgroundColor, _duration).SetUpdate (true);
	}

	public void HideBackgroundAnimation ()
	{
		Color transparent = new Color (_uiBackgroundImage.color.r, _uiBackgroundImage.color.g, _uiBackgroundImage.color.b, 0f);
		_uiBackgroundImage.DOColor (transparent, _duration).SetUpdate (true).OnComplete (() => _uiBackgroundImage.gameObject.SetActive (false));
	}
	#endregion
}
