/*
 * Pulses local scale to a set size and back on a timed cycle, once or repeatedly. Awake records
 * the start scale, StartAnimation runs the Animation coroutine unless one is flagged as running,
 * and StopAnimation halts it and clears the flag.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformScaleAnimator : MonoBehaviour
{
  new Transform transform;
  Vector3 _sourceScale;
  /// <summary>
  /// These are absolute x and y scale values, not multipliers, and the z of the start scale is
  /// kept.
  /// </summary>
  [SerializeField] Vector2 _animationScale = new Vector2(x: 1f, y: 1f);
  [SerializeField] Ease _ease = Ease.OutSine;
  [SerializeField] [Range(0.5f, 20f)] float _startDelay = .5f;
  [SerializeField] float _duration = .2f;
  [SerializeField] float _nextAnimationDelay = 1f;
  [SerializeField] bool _animateOnStart;
  [SerializeField] bool _repeat = true;
  bool _animating;
  Coroutine _animationCoroutine;

  void Awake()
  {
    transform = base.transform;
    _sourceScale = transform.localScale;
  }
  void Start()
  {
    if (_animateOnStart)
      StartAnimation();
  }
  void OnDisable()
  {
    // Switching the object off stops the coroutine, so the flag is cleared with it.
    _animating = false;
  }
  [DisableInEditorMode]
  [Button("Start Animation", ButtonSizes.Small)]
  public void StartAnimation()
  {
    if (_animating)
      return;
    _animationCoroutine = StartCoroutine(Animation());
    _animating = true;
  }
  [DisableInEditorMode]
  [Button("Stop Animation", ButtonSizes.Small)]
  public void StopAnimation()
  {
    if (_animationCoroutine == null)
      return;
    StopCoroutine(_animationCoroutine);
    _animating = false;
  }
  IEnumerator Animation()
  {
    yield return new WaitForSeconds(_startDelay);
    if (!_repeat)
    {
      // The object grows to the target in _duration, while the next tween waits _duration before
      // returning it to the start scale.
      transform.DOScale(new Vector3(x: _animationScale.x, y: _animationScale.y, z: _sourceScale.z), _duration).SetEase(_ease);
      transform.DOScale(new Vector3(x: _sourceScale.x, y: _sourceScale.y, z: _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);
      yield return new WaitForSeconds((_duration * 2f) + _nextAnimationDelay);
    }

    while (_repeat)
    {
      transform.DOScale(new Vector3(x: _animationScale.x, y: _animationScale.y, z: _sourceScale.z), _duration).SetEase(_ease);
      transform.DOScale(new Vector3(x: _sourceScale.x, y: _sourceScale.y, z: _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);
      // The coroutine waits for both tweens plus _nextAnimationDelay before the next pulse, which
      // is 1.4 seconds with the defaults. _repeat is checked again on each pass.
      yield return new WaitForSeconds((_duration * 2f) + _nextAnimationDelay);
    }
    StopAnimation();
  }
}
