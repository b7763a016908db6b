/*
 * Swaps an Image's sprite to a second sprite and back on a timer. DOTween color tweens to white
 * are used as timers, and their completion callbacks change the sprite. Awake records the original
 * sprite. StartAnimation launches one coroutine, guarded by _animating, and StopAnimation or
 * disabling the object clears that flag. Each cycle shows _animationSprite after _duration,
 * restores the source sprite after 2 * _duration, then waits _nextAnimationDelay more.
 * StopRepeating clears _repeat so the loop exits after its current wait.
 */
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using DG.Tweening;

[DisallowMultipleComponent]
[RequireComponent (typeof (RectTransform))]
[RequireComponent (typeof (Image))]
public class UIImageSpriteAnimator: MonoBehaviour
{
    #region Variables

    [SerializeField]
    private Sprite _animationSprite;
    [SerializeField]
    private Ease _ease = Ease.OutCubic;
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
    /// Prevents overlapping coroutines; it is set by StartAnimation and cleared by StopAnimation
    /// and OnDisable.
    /// </summary>
    private bool _animating;

    private Image _image;
    /// <summary>
    /// Captured in Awake, and SourceSprite always restores this sprite.
    /// </summary>
    private Sprite _sourceSprite;
    private Coroutine _animationCoroutine;

    #endregion Variables

    #region Unity Functions

    private void Awake ()
    {
        _image = GetComponent<Image> ();
        _sourceSprite = _image.sprite;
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
        if (_animationCoroutine == null)
            return;

        // Queued tweens keep running, so their callbacks can still swap the sprite once after the
        // coroutine stops.
        StopCoroutine (_animationCoroutine);
        _animating = false;
    }

    public void StopRepeating ()
    {
        _repeat = false;
    }

    /// <summary>
    /// OnComplete callback that shows the alternate sprite.
    /// </summary>
    private void AnimationSprite ()
    {
        _image.sprite = _animationSprite;
    }

    /// <summary>
    /// OnComplete callback that restores the sprite captured in Awake.
    /// </summary>
    private void SourceSprite ()
    {
        _image.sprite = _sourceSprite;
    }

    private IEnumerator Animation ()
    {
        yield return new WaitForSeconds (_startDelay);

        if (!_repeat)
        {
            // The tween also forces the image tint to white. Its completion at _duration shows the
            // alternate sprite.
            _image.DOColor (Color.white, _duration)
            .SetEase (_ease)
            .OnComplete (AnimationSprite);
            // Delayed by _duration, this tween completes at 2 * _duration and restores the source
            // sprite. Example: duration 0.2 swaps at 0.2 s, restores at 0.4 s, and the next cycle
            // starts at 1.4 s when the next delay is 1.
            _image.DOColor (Color.white, _duration)
            .SetEase (_ease)
            .OnComplete (SourceSprite)
            .SetDelay (_duration);

            yield return new WaitForSeconds (_duration * 2 + _nextAnimationDelay);
        }

        // Checked after each wait, so StopRepeating takes effect only once the current cycle's
        // wait is over.
        while (_repeat)
        {
            _image.DOColor (Color.white, _duration)
            .SetEase (_ease)
            .OnComplete (AnimationSprite);
            _image.DOColor (Color.white, _duration)
            .SetEase (_ease)
            .OnComplete (SourceSprite)
            .SetDelay (_duration);

            yield return new WaitForSeconds (_duration * 2 + _nextAnimationDelay);
        }

        // Runs after the loop ends and clears _animating so the animation can be started again.
        StopAnimation ();
    }

    #endregion Class Functions
}
