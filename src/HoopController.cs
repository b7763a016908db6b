/*
 * Runs the hoop side of a round. StartGame shows the hoop, fills health and moves the hoop and the
 * lower platforms. Update then drains health by elapsed time once the score is above zero, sizes
 * the health bar to match and calls PaddleController.EndGame when health runs out. Meanwhile a
 * countdown, reset each time to a score-based interval, enables side platforms at score thresholds
 * and tweens the hoop and both platform pairs to random spots. Each ball entering the hoop's
 * trigger adds score-scaled health, spawns a colored popup and plays a sound, and GameOver hides
 * everything and stops Update's work. The score is read from the shared save data rather than kept
 * here.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class HoopController : MonoBehaviour
{
	#region [Controllers]
	private PopUpSprite _popUpSprite;
	private PaddleController _paddleController;
	#endregion

	#region [Variables]
	private int _currentTimer;
	private int _startTimer = -1;
	/// <summary>
	/// Starts at 10 and is replaced by 6, 5 or 4 once Update runs DecreaseTimeBetweenMovement. As a
	/// result, only the first StartGame waits 10 seconds for the first timed move; later rounds use
	/// the last interval set.
	/// </summary>
	private int _timeBetweenMovement = 10;
	private float _timerForPlatformMotion;
	/// <summary>
	/// Full health is 20, and with the multiplier of 8 a full bar is 160 units wide.
	/// </summary>
	private float _maxHealth = 20f;
	private float _healthWidthMultiplier = 8f;

	[ReadOnly]
	[SerializeField]
	private float _health;
	#endregion
	#region [Serialized Fields]
	private bool _gameStarted; //doing this to only begin timer on first use
	[SerializeField]
	private RectTransform _healthBarRectTransform;

	#region [Platform Movement Transforms]
	[SerializeField]
	private Transform _leftPlatformTransform;
	[SerializeField]
	private GameObject _leftPlatformGameObject;
	[SerializeField]
	private Transform _rightPlatformTransform;
	[SerializeField]
	private GameObject _rightPlatformGameObject;
	[SerializeField]
	private Transform _topLeftPlatformTransform;
	[SerializeField]
	private GameObject _topLeftPlatformGameObject;
	[SerializeField]
	private Transform _topRightPlatformTransform;
	[SerializeField]
	private GameObject _topRightPlatformGameObject;
	[SerializeField]
	private GameObject _hoopSpritesGameObject;
    #endregion
    [SerializeField]
    private Transform _hoopContainerTransform;
	#endregion

	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{

	}
	
	// Use this for initialization.
	private void Start()
	{
		_paddleController = FindObjectOfType<PaddleController>();
		_popUpSprite = FindObjectOfType<PopUpSprite>();
	}

	// Update is called once per frame.
	private void Update()
	{
		if(_gameStarted)
		{
			// Health only drains after the first point, so the round's clock waits for a score,
			// but the zero check below still runs every frame.
			if(SaveGameController.Instance.SaveGameData.Score > 0)
			{
				_health -= Time.deltaTime;
				_healthBarRectTransform.sizeDelta = new Vector2(_health * _healthWidthMultiplier, _healthBarRectTransform.rect.height);
			}
			
			if(_health <= 0)
			{
				// Called again on every frame while health stays at or below zero and _gameStarted
				// is still true.
				_paddleController.EndGame(); //game is over if left alone too long
			}
			else
			{
				// The interval is refreshed from the score on every frame, but a new value only
				// takes effect when the countdown is reset below.
				DecreaseTimeBetweenMovement();
				_timerForPlatformMotion -= Time.deltaTime;
				if(_timerForPlatformMotion <= 0)
				{
					// Side platforms switch on at 10 and 20 points and stay on until GameOver; the
					// platform tweens below run whether or not a platform is active.
					if(SaveGameController.Instance.SaveGameData.Score >= 10)
					{
						_leftPlatformGameObject.SetActive(true);
					}
					if(SaveGameController.Instance.SaveGameData.Score >= 20)
					{
						_rightPlatformGameObject.SetActive(true);
					}
					MoveHoop();
					MovePlatformBottom();
					MovePlatformTop();
					_timerForPlatformMotion = _timeBetweenMovement;
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Every ball entering the trigger adds health once, and a timer ball adds it twice. Each type
	/// spawns the same +1 prefab under the hoop container, tinted white, yellow or blue by type.
	/// The entering collider is expected to carry a Ball.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		AddHealth();
		Ball ball = other.GetComponent<Ball>();
		if(ball.GetBallType() == WorldController.BallType.normal)
		{
			//white ball
			GameObject popUpSpritePrefab = Instantiate(AssetController.Instance.SpriteAsset.PlusOneSprite, transform.position, Quaternion.identity);
			Transform spritePrefabTransform = popUpSpritePrefab.GetComponent<Transform>();
			spritePrefabTransform.SetParent(_hoopContainerTransform);
			spritePrefabTransform.position = transform.position;
			PopUpSprite prefabPopUpController = popUpSpritePrefab.GetComponent<PopUpSprite>();
			prefabPopUpController.UpdatePopUpSprite(Random.Range(-1f, 1f), PopUpSprite.ColorType.White);
		}
		else if(ball.GetBallType() == WorldController.BallType.coin)
		{
			//coin ball
			GameObject popUpSpritePrefab = Instantiate(AssetController.Instance.SpriteAsset.PlusOneSprite, transform.position, Quaternion.identity);
			Transform spritePrefabTransform = popUpSpritePrefab.GetComponent<Transform>();
			spritePrefabTransform.SetParent(_hoopContainerTransform);
			spritePrefabTransform.position = transform.position;
			PopUpSprite prefabPopUpController = popUpSpritePrefab.GetComponent<PopUpSprite>();
			prefabPopUpController.UpdatePopUpSprite(Random.Range(-1f, 1f), PopUpSprite.ColorType.Yellow);
		}
		else if(ball.GetBallType() == WorldController.BallType.timer)
		{
			AddHealth();
			GameObject popUpSpritePrefab = Instantiate(AssetController.Instance.SpriteAsset.PlusOneSprite, transform.position, Quaternion.identity);
			Transform spritePrefabTransform = popUpSpritePrefab.GetComponent<Transform>();
			spritePrefabTransform.SetParent(_hoopContainerTransform);
			spritePrefabTransform.position = transform.position;
			PopUpSprite prefabPopUpController = popUpSpritePrefab.GetComponent<PopUpSprite>();
			prefabPopUpController.UpdatePopUpSprite(Random.Range(-1f, 1f), PopUpSprite.ColorType.Blue);
		}

		AudioController.Instance.PlaySoundEffect(AudioController.SoundEffectType.HoopCollect);
	}
	
	/// <summary>
	/// Starts a round at full health and restarts the movement countdown from the current interval.
	/// The top platforms are not moved here, only on the timed moves.
	/// </summary>
	public void StartGame()
	{
		_gameStarted = true;
		_hoopSpritesGameObject.SetActive(true);
		MoveHoop();
		MovePlatformBottom();
		//reset health here
		_health = _maxHealth;
		_healthBarRectTransform.sizeDelta = new Vector2(_health * _healthWidthMultiplier, _healthBarRectTransform.rect.height);
		_timerForPlatformMotion = _timeBetweenMovement;
	}

	/// <summary>
	/// Hides the hoop and all four platforms and empties the bar; Update then does nothing until
	/// StartGame runs again.
	/// </summary>
	public void GameOver()
	{
		_gameStarted = false;
		_hoopSpritesGameObject.SetActive(false);
		_leftPlatformGameObject.SetActive(false);
		_rightPlatformGameObject.SetActive(false);
		_topLeftPlatformGameObject.SetActive(false);
		_topRightPlatformGameObject.SetActive(false);
		//reset health here
		_health = 0;
		_healthBarRectTransform.sizeDelta = new Vector2(_health * _healthWidthMultiplier, _healthBarRectTransform.rect.height);
	}

	private void MoveHoop()
	{
		// The hoop's target is x from -1.5 to 1.5 and y from -1.5 to -0.5, reached over one
		// second. Timed moves are at least 4 s apart, longer than the tween.
		Vector3 endPosition = new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, -0.5f), 0);
		transform.DOMove(endPosition, 1f);
	}

	private void MovePlatformBottom()
	{
		Vector3 spawnPositionLeft = new Vector3(Random.Range(-1.5f, -0.5f), Random.Range(1f, 2f), 0);
		// The integer overload of Random.Range gives whole degrees from -45 to 44.
		Vector3 finalRotationLeft = new Vector3(0, 0, Random.Range(-45, 45));
		// Tilts between -15 and 15 are pushed to 15 so the platform never lies nearly flat.
		if(finalRotationLeft.z < 15f && finalRotationLeft.z > -15)
		{
			finalRotationLeft = new Vector3(0, 0, 15);
		}
		_leftPlatformTransform.DOMove(spawnPositionLeft, 1f);
		_leftPlatformTransform.DORotate(finalRotationLeft, 1f);
		
		Vector3 spawnPositionRight = new Vector3(Random.Range(0.5f, 1.5f), Random.Range(1f, 2f), 0);
		// On the right side, near-flat tilts go to -15, mirroring the left platform's 15.
		Vector3 finalRotationRight = new Vector3(0, 0, Random.Range(-45, 45));
		if(finalRotationRight.z < 15f && finalRotationRight.z > -15)
		{
			finalRotationRight = new Vector3(0, 0, -15);
		}
		_rightPlatformTransform.DOMove(spawnPositionRight, 1f);
		_rightPlatformTransform.DORotate(finalRotationRight, 1f);
	}

	private void MovePlatformTop()
	{
		// Same rules as the bottom pair, but placed higher, with y from 3 to 4.
		Vector3 spawnPositionLeft = new Vector3(Random.Range(-1.5f, -0.5f), Random.Range(3f, 4f), 0);
		Vector3 finalRotationLeft = new Vector3(0, 0, Random.Range(-45, 45));
		if(finalRotationLeft.z < 15f && finalRotationLeft.z > -15)
		{
			finalRotationLeft = new Vector3(0, 0, 15);
		}
		_topLeftPlatformTransform.DOMove(spawnPositionLeft, 1f);
		_topLeftPlatformTransform.DORotate(finalRotationLeft, 1f);
		
		Vector3 spawnPositionRight = new Vector3(Random.Range(0.5f, 1.5f), Random.Range(3f, 4f), 0);
		Vector3 finalRotationRight = new Vector3(0, 0, Random.Range(-45, 45));
		if(finalRotationRight.z < 15f && finalRotationRight.z > -15)
		{
			finalRotationRight = new Vector3(0, 0, -15);
		}
		_topRightPlatformTransform.DOMove(spawnPositionRight, 1f);
		_topRightPlatformTransform.DORotate(finalRotationRight, 1f);
	}

	private void SetUpTimer()
	{
		_startTimer = (int)Time.time;
	}

	/// <summary>
	/// The gain shrinks as the score grows, from 1.0 below 10 points to 0.30 at 200 or more. Above
	/// half of max health, 0.2 is taken back, then the result is capped at max. For example, at
	/// score 25 and health 12 the total is 12.8, which is over 10, so it becomes 12.6. At score 5
	/// and health 19.9 it goes 20.9, then 20.7, then is capped to 20.
	/// </summary>
	private void AddHealth()
	{
		int score = SaveGameController.Instance.SaveGameData.Score;
		
		if(score < 10)
		{
			_health += 1.0f;
		}
		else if(score < 20)
		{
			_health += 0.9f;
		}
		else if(score < 40)
		{
			_health += 0.8f;
		}
		else if(score < 60)
		{
			_health += 0.7f;
		}
		else if(score < 80)
		{
			_health += 0.6f;
		}
		else if(score < 100)
		{
			_health += 0.5f;
		}
		else if(score < 130)
		{
			_health += 0.45f;
		}
		else if(score < 160)
		{
			_health += 0.4f;
		}
		else if(score < 200)
		{
			_health += 0.35f;
		}
		else if(score >= 200)
		{
			_health += 0.30f;
		}

		if(_health > (_maxHealth/2))
		{
			_health -= 0.2f;
		}

		if(_health > _maxHealth)
		{
			_health = _maxHealth;
		}
	}

	private void UpdateHealthBarImage()
	{
		// Uses raw health as the width, without _healthWidthMultiplier, and keeps the height from
		// sizeDelta rather than from rect.
		_healthBarRectTransform.sizeDelta = new Vector2(_health, _healthBarRectTransform.sizeDelta.y);
	}

	private void DecreaseTimeBetweenMovement()
	{
		int score = SaveGameController.Instance.SaveGameData.Score;

		// Hoop and platforms move more often as the score rises: every 6 s under 20 points, every
		// 5 s under 70 and every 4 s from 70 on.
		if(score < 20)
		{
			_timeBetweenMovement = 6;
		}
		else if(score < 70)
		{
			_timeBetweenMovement = 5;
		}
		else if(score >= 70)
		{
			_timeBetweenMovement = 4;
		}
	}
    #region [Coroutines]
    /// <summary>
    /// Waits one second, then removes 0.5 health and resizes the bar once through
    /// UpdateHealthBarImage.
    /// </summary>
    private IEnumerator DecreaseHealth()
    {
        yield return new WaitForSeconds(1f);
        _health -= 0.5f;
        UpdateHealthBarImage();

        Debug.Log("somehow got into the coroutines");
    }

    #endregion

}
