/*
 * Moves an object out to a target and back on a timed cycle, once or repeatedly. Awake records the
 * world start position, StartAnimation launches the Animation coroutine, and StopAnimation halts
 * it. A flag shared by these and OnDisable stops a second coroutine from starting while one runs.
 * Each cycle fires two tweens and then waits for both plus a pause.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformPositionAnimator : MonoBehaviour
{
  new Transform transform;
  [SerializeField] PositionType _positionType;
  Vector3 _sourcePosition;
  [SerializeField] Vector2 _animationPosition;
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
    // The position is captured once, so every return tween goes back to where the object was at
    // Awake, even if it is moved later.
    _sourcePosition = transform.position;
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
    // Only the coroutine stops, and tweens already started run to their end.
    StopCoroutine(_animationCoroutine);
    _animating = false;
  }
  IEnumerator Animation()
  {
    yield return new WaitForSeconds(_startDelay);
    if (!_repeat)
    {
      if (_positionType == PositionType.FromCurrentPosition)
      {
        // In offset mode the x and y of _animationPosition are added to the start point, and its z
        // is kept.
        var position = new Vector3(x: _sourcePosition.x + _animationPosition.x, y: _sourcePosition.y + _animationPosition.y, z: _sourcePosition.z);
        transform.DOMove(position, _duration).SetEase(_ease);
        // The return tween is delayed by _duration so that it begins as the outward one ends.
        transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
      }
      else if (_positionType == PositionType.ToAnimationPosition)
      {
        // In absolute mode the Vector2 becomes a world point with z set to 0.
        transform.DOMove(_animationPosition, _duration).SetEase(_ease);
        transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
      }
      yield return new WaitForSeconds((_duration * 2f) + _nextAnimationDelay);
    }

    while (_repeat)
    {
      if (_positionType == PositionType.FromCurrentPosition)
      {
        var position = new Vector3(x: _sourcePosition.x + _animationPosition.x, y: _sourcePosition.y + _animationPosition.y, z: _sourcePosition.z);
        transform.DOMove(position, _duration).SetEase(_ease);
        transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
      }
      else if (_positionType == PositionType.ToAnimationPosition)
      {
        transform.DOMove(_animationPosition, _duration).SetEase(_ease);
        transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
      }
      // One cycle takes twice _duration plus the pause, so with the defaults of .2 and 1 it lasts
      // 1.4 seconds.
      yield return new WaitForSeconds((_duration * 2f) + _nextAnimationDelay);
    }
    // This is reached once _repeat is false, and it clears _animating.
    StopAnimation();
  }

  public enum PositionType
  {
    FromCurrentPosition,
    ToAnimationPosition
  }
}
