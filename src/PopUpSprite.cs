/*
 * Animates a short-lived sprite that drifts to a set point while fading, then removes itself.
 * Awake caches the SpriteRenderer, UpdatePopUpSprite starts the tweens and resets a countdown, and
 * Update destroys the object once that countdown drops below zero.
 */
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class PopUpSprite : MonoBehaviour
{
  [SerializeField] float _destroyTime;
  [SerializeField] Transform _hoopContainerTransform;
  SpriteRenderer _plusSprite;
  void Awake()
  {
    _plusSprite = GetComponent<SpriteRenderer>();
  }

  void Start()
  {

  }

  void Update()
  {
    // The countdown runs in scaled seconds, and the 1.2 set in UpdatePopUpSprite matches the fade
    // and move length.
    _destroyTime -= Time.deltaTime;
    if (_destroyTime < 0)
    {
      Destroy(gameObject);
    }
  }

  public void UpdatePopUpSprite(float range, ColorType color)
  {
    _destroyTime = 1.2f;
    if (color == ColorType.White)
    {
      _plusSprite.DOColor(ColorExtension.HexToColor("#FFFFFFFF"), .0f);
      _plusSprite.DOColor(ColorExtension.HexToColor("#F4CB4400"), 1.2f);
      // The two-argument Vector3 sets z to 0, so the move target is the world point (range, 0.5,
      // 0).
      transform.DOMove(new Vector3(range, .5f), _destroyTime).SetEase(Ease.Linear);
    }
    else if (color == ColorType.Yellow)
    {
      _plusSprite.DOColor(ColorExtension.HexToColor("#FFB236EF"), 0);
      _plusSprite.DOColor(ColorExtension.HexToColor("#F4CB4400"), 1.2f);
      transform.DOMove(new Vector3(range, .5f), _destroyTime).SetEase(Ease.Linear);
    }
    else if (color == ColorType.Blue)
    {
      _plusSprite.DOColor(ColorExtension.HexToColor("#5BFFFFFF"), 0);
      _plusSprite.DOColor(ColorExtension.HexToColor("#F4CB4400"), 1.2f);
      transform.DOMove(new Vector3(range, .5f), _destroyTime).SetEase(Ease.Linear);
    }
  }

  public enum ColorType
  {
    White,
    Yellow,
    Blue
  }
}
