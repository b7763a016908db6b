/*
 * Flashes an Image to a chosen color and back on a timer, driven by one coroutine that queues
 * DOTween color tweens. Awake records the image's starting color. StartAnimation launches the
 * coroutine only when _animating is false, and StopAnimation or disabling the object clears that
 * flag. Each cycle tweens to _animationColor over _duration, then tweens back to the source color
 * after a delay of _duration, and waits for both plus _nextAnimationDelay. StopRepeating clears
 * _repeat, so the loop ends after its current wait.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
[RequireComponent (typeof (RectTransform))]
[RequireComponent (typeof (Image))]
public class UIImageColorAnimator: MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Color _animationColor = ColorExtension.Red;
    [SerializeField]
    private Ease _ease = Ease.OutCubic;
    /// <summary>
    /// The Range attribute only limits the inspector slider; code can still set any value.
    /// </summary>
    [Range (0.5f, 20f)]
    [SerializeField]
    private float _startDelay = 0.5f;
    [SerializeField]
    private float _duration = 0.2f;
    [SerializeField]
    private float _nextAnimationDelay = 1f;
    [SerializeField]
    private bool _repeat = true;
    [SerializeField]
    private bool _animateOnStart;

    /// <summary>
    /// Blocks a second concurrent coroutine; StartAnimation sets it, while StopAnimation and
    /// OnDisable clear it.
    /// </summary>
    private bool _animating;

    private Image _image;
    private Color _sourceColor;
    private Coroutine _animationCoroutine;

    #endregion Variables

    #region Unity Functions

    private void Awake ()
    {
        _image = GetComponent<Image> ();
        // Captured once, so every flash returns to the color the image had in Awake, overwriting
        // any later tint set elsewhere.
        _sourceColor = _image.color;
    }

    private void Start ()
    {
        if (_animateOnStart)
        {
            StartAnimation ();
        }
    }

    private void OnDisable ()
    {
        // Switching the object off stops the coroutine, so the flag is cleared with it.
        _animating = false;
    }

    #endregion Unity Functions

    #region Class Functions

    /// <summary>
    /// The Odin button is enabled only in play mode, where StartCoroutine can run.
    /// </summary>
    [DisableInEditorMode]
    [Button ("Start Animation", ButtonSizes.Small)]
    public void StartAnimation ()
    {
        if (_animating)
            return;

        _animationCoroutine = StartCoroutine (Animation ());
        _animating = true;
    }

    [DisableInEditorMode]
    [Button ("Stop Animation", ButtonSizes.Small)]
    public void StopAnimation ()
    {
        // The handle stays null until StartAnimation has run once.
        if (_animationCoroutine == null)
            return;

        // Tweens already queued are not killed, so a flash in progress still finishes and returns
        // to the source color.
        StopCoroutine (_animationCoroutine);
        _animating = false;
    }

    public void StopRepeating ()
    {
        _repeat = false;
    }

    private IEnumerator Animation ()
    {
        yield return new WaitForSeconds (_startDelay);

        // Even with _repeat false at launch, one flash plays before the loop is skipped.
        if (!_repeat)
        {
            _image.DOColor (_animationColor, _duration)
            .SetEase (_ease);
            _image.DOColor (_sourceColor, _duration)
            .SetEase (_ease)
            .SetDelay (_duration);

            // Example: duration 0.2 and next delay 1 give 0.2 * 2 + 1 = 1.4 s from one cycle start
            // to the next. These waits and tweens use scaled time and pause when Time.timeScale is
            // zero.
            yield return new WaitForSeconds (_duration * 2 + _nextAnimationDelay);
        }

        while (_repeat)
        {
            _image.DOColor (_animationColor, _duration)
            .SetEase (_ease);
            _image.DOColor (_sourceColor, _duration)
            .SetEase (_ease)
            .SetDelay (_duration);

            yield return new WaitForSeconds (_duration * 2 + _nextAnimationDelay);
        }

        // Reached once _repeat turns false; it clears _animating so StartAnimation can launch
        // again.
        StopAnimation ();
    }

    #endregion Class Functions
}
