using DG.Tweening;
using UnityEngine;
using TMPro;

/// <summary>
/// Moves the paddle by touch and starts, continues and ends the game through the hoop and world
/// controllers.
/// </summary>
[DisallowMultipleComponent]
public class PaddleController : MonoBehaviour 
{
	#region [Controllers]
	private HoopController _hoopController;
	private WorldController _worldController;
	private UIController _uiController;
	#endregion

	#region [Member Variables]
	private bool _hasStarted; //doing this so it doesnt spawn a ball if u click the pause menu 
	private float _gameBoundary = 1.9f;
	private float _paddleSpeed = 15f;
	private int _healthTimer = 30;
	#endregion

	#region [Serialize Fields]
	[SerializeField]
	private GameObject _paddleSpritesGameObject;
	#endregion

	private Rigidbody2D _paddleRigidbody2D;
	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{
		//Did this because it wasnt working when given an .5s delay on disable
		_paddleRigidbody2D = gameObject.GetComponent<Rigidbody2D>();

	}
	
	// Use this for initialization.
	private void Start()
	{
		_hoopController = FindObjectOfType<HoopController>();
		_worldController = FindObjectOfType<WorldController>();
		_uiController = FindObjectOfType<UIController>();
	}

	// Update is called once per frame.
	private void Update()
	{
		//only using a variable for when to start this
		if(!_hasStarted)
		{
			return;
		}

		if(_healthTimer <= 0)
		{
			//end the game
			EndGame();
		}
		else
		{
			Move();
		}
	}
	#endregion

	public void StartGame()
	{
		_hasStarted = true;
		_paddleSpritesGameObject.SetActive(true);
		_hoopController.StartGame();
	}

	public void GameContinue()
	{
		_hasStarted = true;
		_paddleSpritesGameObject.SetActive(true);
		_hoopController.StartGame();
	}

	public void EndGame()
	{
		// Clearing the flag first stops Update from calling EndGame again next frame.
		_hasStarted = false;
		_worldController.ClearGame();
		_uiController.UIGameContinue();
	}

	public void ClearGame()
	{
		_paddleSpritesGameObject.SetActive(false);
		_hoopController.GameOver();
	}

	private void Move()
	{
		// Touch count gates movement, but the x comes from Input.mousePosition, which Unity fills
		// from the first touch on mobile.
		if(Input.touchCount > 0)
		{
			// A z of 10 is the distance from the camera for ScreenToWorldPoint; the y passed here
			// is not used, since the paddle keeps its own y.
			Vector3 pos = new Vector3(Input.mousePosition.x, -3.7f, 10);
			pos = Camera.main.ScreenToWorldPoint(pos);
			_paddleRigidbody2D.position = Vector3.MoveTowards(transform.position, new Vector3(pos.x, transform.position.y, transform.position.z), _paddleSpeed * Time.deltaTime);
			// Keeps the paddle within ±1.9 world units of centre.
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, _gameBoundary * -1, _gameBoundary), transform.position.y, transform.position.z);
		}
	}
}
