/*
 * Loops an endless grow-and-shrink pulse on local scale, built once in Start.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class TransformScalePauseAnimator : MonoBehaviour
{
  new Transform transform;
  Vector3 _sourceScale;
  [SerializeField] [DisableInPlayMode] Vector2 _animationScale = new Vector2(x: 1.2f, y: 1.2f);
  [SerializeField] [DisableInPlayMode] Ease _ease = Ease.Linear;
  [SerializeField] [DisableInPlayMode] float _duration = .5f;

  void Awake()
  {
    transform = base.transform;
    _sourceScale = transform.localScale;
  }
  void Start()
  {
    var sequence = DOTween.Sequence();
    // SetEase and SetUpdate here act on the whole sequence, and SetUpdate(true) runs it on
    // unscaled time, so it keeps going when Time.timeScale is 0.
    sequence.Append(transform.DOScale(new Vector3(x: _animationScale.x, y: _animationScale.y, z: _sourceScale.z), _duration)).SetEase(_ease).SetUpdate(true);
    sequence.Append(transform.DOScale(_sourceScale, _duration)).SetEase(_ease).SetUpdate(true);
    sequence.SetLoops(-1);
  }
}
