/*
 * Gives a button a touch ripple: on each press of an interactable button, a circle image jumps to
 * the press point, then grows from scale 0 to 1 while its alpha fades to 0. Awake caches the
 * button and the circle's rect, and Start collapses the circle at the anchor origin and tints it
 * with the pressed color. Every tween uses SetUpdate(true), so the ripple runs on unscaled time
 * and still plays while Time.timeScale is zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent (typeof (Button))]
public class UIButtonAndroidNativeAnimation: MonoBehaviour, IPointerDownHandler
{
    #region Variables

    [SerializeField]
    private Color _pressedColor;

    [SerializeField]
    private Image _circleImage;
    private RectTransform _circleRectTransform;

    private Button _button;

    private float _animationDuration = 0.50f;

    #endregion Variables

    #region Unity Functions

    private void Awake ()
    {
        _button = GetComponent<Button> ();
        _circleRectTransform = _circleImage.GetComponent<RectTransform> ();
    }

    private void Start ()
    {
        _circleRectTransform.DOAnchorPos (Vector2.zero, 0f).SetUpdate (true);
        _circleRectTransform.DOScale (0f, 0f).SetUpdate (true);
        _circleImage.color = _pressedColor;
    }

    #endregion Unity Functions

    public void OnPointerDown (PointerEventData eventData)
    {
        if (!_button.interactable)
            return;

        Vector2 position;
        // Converts the screen touch into the button rect's local space; the null camera is the
        // form used for a Screen Space - Overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle (_button.GetComponent<RectTransform> (), eventData.position, null, out position);

        // A new press ends the ripple still running.
        _circleRectTransform.DOKill ();
        _circleImage.DOKill ();
        _circleRectTransform.DOAnchorPos (position, 0f).SetUpdate (true);
        _circleRectTransform.DOScale (0f, 0f).SetUpdate (true);

        // Restores full alpha at once, keeping the RGB set from _pressedColor in Start, so each
        // ripple starts opaque even if the last fade had reached zero.
        _circleImage.DOColor (new Color (_circleImage.color.r, _circleImage.color.g, _circleImage.color.b, 1f), 0.0f).SetUpdate (true);

        _circleRectTransform.DOScale (1f, _animationDuration).SetUpdate (true);
        _circleImage.DOColor (new Color (_circleImage.color.r, _circleImage.color.g, _circleImage.color.b, 0f), _animationDuration).SetUpdate (true);
    }
}
