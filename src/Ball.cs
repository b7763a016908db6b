/*
 * A falling ball that either scores or is lost. Entering any trigger adds a point, plus a coin for
 * coin balls, then saves, refreshes the score and coin views and disables the ball. Hitting the
 * floor collider disables it with an explosion and a sound, and hitting the top collider only
 * disables it. Awake caches the ball's own components and Start finds the UI views. SetUp then
 * sets the sprite, tint and collider for a type, and DisableItem undoes the collider and tint
 * without destroying the object, so the same ball can be set up again.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class Ball : MonoBehaviour
{
	#region [Controllers]
	private WorldController _worldController;
	private UIViewScore _uiViewScore;
	private UIViewCoin _uiViewCoin;
	#endregion

	#region [Properties]
	/// <summary>
	/// Reads the same _ballType that GetBallType returns; SetUp writes the field directly, so the
	/// private setter is not needed to change the type.
	/// </summary>
	public WorldController.BallType DropableType
	{
		get { return _ballType; }
		private set { _ballType = value; }
	}
	#endregion

	#region [Member Variables]
	[SerializeField]
	private WorldController.BallType _ballType;

	private SpriteRenderer _ballSpriteRenderer;

	[SerializeField]
	private SpriteRenderer _glowSpriteRenderer;

	[SerializeField]
	private SpriteRenderer _backGlowSpriteRenderer;

	[SerializeField]
	private Sprite _whiteBallSprite;

	[SerializeField]
	private Sprite _goldBallSprite;

	[SerializeField]
	private Sprite _otherBallSprite;

	private CircleCollider2D _ballCircleCollider2D;

	private Rigidbody2D _ballRigidbody2D;

	private bool _isActive;
	#endregion
	
	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{
		// Cached in Awake so that SetUp and DisableItem can use these components even if they are
		// called before this ball's Start runs.
		_ballSpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		_ballCircleCollider2D = gameObject.GetComponent<CircleCollider2D>();
		_ballRigidbody2D = gameObject.GetComponent<Rigidbody2D>();
	}
	
	// Use this for initialization.
	private void Start()
	{
		// Looked up once per ball; OnTriggerEnter2D later uses both views without looking them up
		// again.
		_uiViewScore = FindObjectOfType<UIViewScore>();
		_uiViewCoin = FindObjectOfType<UIViewCoin>();
	}

	// Update is called once per frame.
	private void Update()
	{

	}
	#endregion

	#region [Collider Methods]
	/// <summary>
	/// A coin ball adds one coin and one point, and any other ball adds one point. The save is
	/// written after each increment, so a coin ball saves twice. The ball then disables itself so
	/// it cannot score again.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(_ballType == WorldController.BallType.coin)
		{
			SaveGameController.Instance.SaveGameData.Coin++;
			SaveGameController.Instance.SaveGame();

			// Update Coin UI.
			_uiViewCoin.UpdateCoinText(0);
		}
		
		SaveGameController.Instance.SaveGameData.Score++;
		SaveGameController.Instance.SaveGame();

		// Update Score UI.
		_uiViewScore.UpdateScoreText(0);

		DisableItem();
	}

	private void OnCollisionEnter2D(Collision2D other)
	{
		// Only these two tags react: the floor adds an explosion and a sound on top of disabling
		// the ball, and the top only disables it; other collisions change nothing here.
		if(other.gameObject.CompareTag("Floor Collider"))
		{
			DisableItem();

			// Instantiate explosion sprite prefab.
			Instantiate
			(
				AssetController.Instance.SpriteAsset.ExplosionPrefab,
				transform.position,
				Quaternion.identity
			);

			AudioController.Instance.PlaySoundEffect
			(
				AudioController.SoundEffectType.FloorCollision
			);
		}
		else if(other.gameObject.CompareTag("Top Collider"))
		{
			DisableItem();
		}
	}
    #endregion

	#region [Event Handlers]
	/// <summary>
	/// Readies a ball for use or reuse by turning back on the collider that DisableItem turned off,
	/// resetting the tint and choosing the sprite by type. A coin ball also gets a gold tint over
	/// the gold sprite, and a type other than these three keeps its previous sprite.
	/// </summary>
	public void SetUp(WorldController.BallType ballType)
	{
		_ballRigidbody2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		_ballSpriteRenderer.color = ColorExtension.HexToColor("#FFFFFFFF");
		_isActive = true;
		_ballCircleCollider2D.enabled = true;
		
		_ballType = ballType;
		if(_ballType == WorldController.BallType.normal)
		{
			_ballSpriteRenderer.sprite = _whiteBallSprite;
		}
		else if(_ballType == WorldController.BallType.coin)
		{
			_ballSpriteRenderer.sprite = _goldBallSprite;
			_ballSpriteRenderer.color = ColorExtension.HexToColor("#FFE96FFF");
		}
		else if(_ballType == WorldController.BallType.timer)
		{
			_ballSpriteRenderer.sprite = _otherBallSprite;
		}
	}
	#endregion

	public WorldController.BallType GetBallType()
	{
		return _ballType;
	}

	/// <summary>
	/// Leaves the object in place but turns off its collider and changes its tint, so it neither
	/// scores nor collides until SetUp runs again.
	/// </summary>
	private void DisableItem()
	{
		_isActive = false;
		_ballCircleCollider2D.enabled = false;
		_ballSpriteRenderer.color = ColorExtension.HexToColor("#00000000");
	}
}
