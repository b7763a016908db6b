/*
 * Runs the ball-dropping game loop and applies the equipped color theme to scene sprites. While
 * UIController reports the Game UI, Update counts a timer down, picks the next interval from the
 * saved score, and calls SpawnBallAI. SpawnBallAI drops one to four pooled balls, each with a
 * weighted random type and fall direction. StartGame, GameContinue and ClearGame return every
 * pooled object, empty the tracked ball list and forward the call to the paddle. They differ in
 * whether the score and spawn timer are reset. UpdateNeonSprites maps the equipped shop index to
 * one color for the arena and the next color for the health bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class WorldController: MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Found in Awake; Update reads ActiveUI every frame, so a UIController must exist in the
    /// scene.
    /// </summary>
    private UIController _uiController;
    private UIViewScore _uiViewScore;
    private PaddleController _paddleController;
    private HoopController _hoopController;
    private Ball _ball;

    /// <summary>
    /// Arena renderers that UpdateNeonSprites recolors to match the equipped shop item.
    /// </summary>
    [TitleGroup ("Sprites for Shop Setup")]
    [SerializeField]
    private SpriteRenderer neonBorderSpriteRenderer;
    [SerializeField]
    private SpriteRenderer platformRightSpriteRenderer;
    [SerializeField]
    private SpriteRenderer platformLeftSpriteRenderer;
    [SerializeField]
    private SpriteRenderer platformTopRightSpriteRenderer;
    [SerializeField]
    private SpriteRenderer platformTopLeftSpriteRenderer;
    [SerializeField]
    private SpriteRenderer paddleTriangleSpriteRenderer;
    [SerializeField]
    private SpriteRenderer paddleBaseSpriteRenderer;
    [SerializeField]
    private SpriteRenderer ringSpriteRenderer;
    /// <summary>
    /// These three health-bar images always receive the same sprite, one color step after the arena
    /// color.
    /// </summary>
    [SerializeField]
    private Image NewHealthBar;
    [SerializeField]
    private Image healthBarBackgroundImage;
    [SerializeField]
    private Image healthBarFillImage;
  
    [SerializeField]
    private bool _spawningBalls;
    /// <summary>
    /// Parent for every spawned ball; see SpawnBall.
    /// </summary>
    [SerializeField]
    private Transform _ballContainerTransform;
    /// <summary>
    /// Counts balls spawned since the last StartGame or GameContinue; at 40 or more, each new spawn
    /// recycles the oldest ball.
    /// </summary>
    private int _ballCounter;
    private Coroutine _spawningBallsCoroutine;
    private bool _readyToSpawn;
    /// <summary>
    /// Seconds until the next wave; Update subtracts scaled frame time, and a value below zero
    /// triggers a spawn.
    /// </summary>
    private float _timerForBallSpawn;

    [TitleGroup ("Pool Setup")]
    [SerializeField]
    private List<GameObject> _ballList = new List<GameObject> ();

    [SerializeField]
    private List<BallType> _ballTypeSpawnList = new List<BallType> ();

    /// <summary>
    /// Overwritten by Update just before each spawn, so this initial value is never used as an
    /// interval there.
    /// </summary>
    private float _spawnBallDelay = 2f;

    #endregion Variables

    #region Unity Functions

    /// <summary>
    /// Only these three lookups run in Awake; the paddle and hoop are found in Start.
    /// </summary>
    private void Awake ()
    {
        _uiController = FindObjectOfType<UIController> ();
        _uiViewScore = FindObjectOfType<UIViewScore> ();
        _ball = FindObjectOfType<Ball> ();
    }

    private void Start ()
    {
        _paddleController = FindObjectOfType<PaddleController> ();
        _hoopController = FindObjectOfType<HoopController> (); 
        // Applies the saved theme once at start; call UpdateNeonSprites again after the equipped
        // item changes.
        UpdateNeonSprites ();
    }

    private void Update ()
    {
        // Outside the Game UI the timer does not move, so spawning pauses and resumes from the
        // same countdown.
        if (_uiController.ActiveUI == UIController.UIType.Game)
        {
            _timerForBallSpawn -= Time.deltaTime;
            // Because deltaTime is scaled, spawning also pauses while Time.timeScale is zero.
            if (_timerForBallSpawn < 0)
            {
                var score = SaveGameController.Instance.SaveGameData.Score;

                // The interval shortens as the score rises. Example: score 35 fails the checks for
                // 10, 20 and 30, passes score < 40, and waits 1.25 s. Score 110 or above waits 1.0
                // s.
                if (score < 10)
                {
                    _spawnBallDelay = 1.35f;
                }
                else if (score < 20)
                {
                    _spawnBallDelay = 1.325f;
                }
                else if (score < 30)
                {
                    _spawnBallDelay = 1.3f;
                }
                else if (score < 40)
                {
                    _spawnBallDelay = 1.25f;
                }
                else if (score < 50)
                {
                    _spawnBallDelay = 1.2f;
                }
                else if (score < 70)
                {
                    _spawnBallDelay = 1.15f;
                }
                else if (score < 90)
                {
                    _spawnBallDelay = 1.1f;
                }
                else if (score < 110)
                {
                    _spawnBallDelay = 1.05f;
                }
                else
                {
                    _spawnBallDelay = 1.0f;
                }
                // The wave spawns first, then the timer is set; the timer is assigned rather than
                // added to, so the frame's overshoot below zero is dropped.
                SpawnBallAI ();
                _timerForBallSpawn = _spawnBallDelay;
            }
        }
    }

    #endregion Unity Functions

    #region Class Functions

    /// <summary>
    /// Starts a fresh run. It resets the saved game data and the score text, and recycles all
    /// pooled objects before clearing the list, so the list never holds objects that are back in
    /// the pool. It also resets the paddle and sets the timer to 0, so the first wave spawns on the
    /// next frame with the Game UI active.
    /// </summary>
    public void StartGame ()
    {
        SaveGameController.Instance.SaveGameData.NewGameReset ();
        _uiViewScore.UpdateScoreText (0);
        PoolController.Instance.ReturnAllPooledObjects ();
        _ballList.Clear ();
        _spawningBalls = true;
        _ballCounter = 0;
        _paddleController.StartGame ();
        _readyToSpawn = true;
        _spawnBallDelay = 0;
        _timerForBallSpawn = _spawnBallDelay;
    }

    /// <summary>
    /// Resumes after an interruption without resetting the score or the spawn timer. Balls are
    /// cleared and the counter is zeroed, so spawning resumes from the countdown's current value.
    /// </summary>
    public void GameContinue ()
    {
        _spawningBalls = false;
        PoolController.Instance.ReturnAllPooledObjects ();
        _ballList.Clear ();
        _spawningBalls = true;
        _ballCounter = 0;
        _paddleController.GameContinue ();
        _readyToSpawn = true;
    }

    /// <summary>
    /// Tears the round down without touching saved data. The timer is set to 0, so a wave drops on
    /// the first frame the Game UI is active again.
    /// </summary>
    public void ClearGame ()
    {
        _spawningBalls = false;
        _readyToSpawn = false;
        PoolController.Instance.ReturnAllPooledObjects ();

        _ballList.Clear ();
        _paddleController.ClearGame ();
        _spawnBallDelay = 0;
        _timerForBallSpawn = _spawnBallDelay;
    }

    /// <summary>
    /// Themes the arena by the equipped shop index, 0 to 7. Each index colors the border, the four
    /// platforms, the paddle triangle and base, and the ring with one color. The health bar takes
    /// the next color in the cycle green, yellow, orange, red, blue, cyan, pink, purple, and back
    /// to green. Any other index leaves every sprite unchanged.
    /// </summary>
    public void UpdateNeonSprites()
    {
        var shopItem = SaveGameController.Instance.SaveGameData.CurrentEquippedShopItem;
        
        if (shopItem == 0)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderGreen;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleGreen;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingGreen;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
        }
        if (shopItem == 1)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderYellow;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleYellow;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformYellow;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingYellow;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
        }
        if (shopItem == 2)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderOrange;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleOrange;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformOrange;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingOrange;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
        }
        if (shopItem == 3)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderRed;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleRed;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformRed;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingRed;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
        }
        if (shopItem == 4)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderBlue;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleBlue;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformBlue;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingBlue;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
        }
        if (shopItem == 5)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderCyan;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddleCyan;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformCyan;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingCyan;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
        }
        if (shopItem == 6)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderPink;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddlePink;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPink;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingPink;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
        }
        if (shopItem == 7)
        {
            neonBorderSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.NeonBorderPurple;
            platformRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            platformLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            platformTopLeftSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            platformTopRightSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            paddleTriangleSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.TrianglePaddlePurple;
            paddleBaseSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.PlatformPurple;
            ringSpriteRenderer.sprite = AssetController.Instance.SpriteAsset.RingPurple;
            healthBarBackgroundImage.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            healthBarFillImage.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
            NewHealthBar.sprite = AssetController.Instance.SpriteAsset.PlatformGreen;
        }
    }

    /// <summary>
    /// Takes a ball from the pool, parents it under the container as first sibling, activates it,
    /// records it and sets its type. It then places it at height 7 and z -1. Right and left falls
    /// add a one-time sideways impulse of 0.4.
    /// </summary>
    private void SpawnBall (BallType ballType, float xStartPosition, FallDirection fallDirection)
    {
        GameObject ballGameObject = PoolController.Instance.GetPooledObject (PoolController.PoolType.Ball);
        Transform ballTransform = ballGameObject.transform;
        Rigidbody2D ballRigidbody2D = ballGameObject.GetComponent<Rigidbody2D> ();
        ballTransform.SetParent (_ballContainerTransform);
        ballTransform.SetAsFirstSibling ();
        ballGameObject.SetActive (true);
        // Tracked before setup so the cap below can find the oldest ball at index 0.
        _ballList.Add (ballGameObject);

        Ball ball = ballGameObject.GetComponent<Ball> ();
        ball.SetUp (ballType);

        if (fallDirection == FallDirection.down)
        {
            ballTransform.position = new Vector3 (xStartPosition, 7.0f, -1.0f);

        }
        else if (fallDirection == FallDirection.right)
        {
            ballTransform.position = new Vector3 (xStartPosition, 7.0f, -1.0f);
            // Impulse mode applies the whole push at once, so only the initial sideways speed
            // differs between directions; gravity and collisions do the rest.
            ballRigidbody2D.AddForce (Vector2.right * 0.4f, ForceMode2D.Impulse);

        }
        else if (fallDirection == FallDirection.left)
        {
            ballTransform.position = new Vector3 (xStartPosition, 7.0f, -1.0f);
            ballRigidbody2D.AddForce (Vector2.left * 0.4f, ForceMode2D.Impulse);
        }

        // Trace: after 39 spawns the list holds 39. The 40th spawn adds one, sees the counter at
        // 40 and returns index 0 to the pool, leaving 39. Each later spawn does the same, so this
        // method leaves at most 39 tracked balls.
        _ballCounter++;
        if (_ballCounter >= 40)
        {
            PoolController.Instance.ReturnPooledObject (PoolController.PoolType.Ball, _ballList[0]);
            _ballList.RemoveAt (0);
        }
    }

    /// <summary>
    /// The order normal, coin, timer matches the weight order in SpawnBallTypeAI.
    /// </summary>
    public enum BallType
    {
        normal,
        coin,
        timer

    }

    /// <summary>
    /// The order down, right, left matches the weight order in FallDirectionTypeAI.
    /// </summary>
    public enum FallDirection
    {
        down,
        right,
        left

    }

    /// <summary>
    /// Wave size grows with score: below 2 one ball, 2 to 19 two, 20 to 50 three, above 50 four.
    /// Each ball independently gets an x between -1.5 and 1.5, a type and a direction.
    /// </summary>
    private void SpawnBallAI ()
    {
        var score = SaveGameController.Instance.SaveGameData.Score;

        if (score < 2)
        {
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            return;
        }
        else if (score < 20)
        {
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            return;
        }
        else if (score <= 50)
        {
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            return;
        }
        else if (score > 50)
        {
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            SpawnBall (SpawnBallTypeAI (), UnityEngine.Random.Range (-1.50f, 1.50f), FallDirectionTypeAI ());
            return;
        }
    }

    private BallType SpawnBallTypeAI ()
    {
        var selectedBallType = BallType.normal;

        // The weights are relative and need not sum to 1; their order must stay normal, coin,
        // timer, because the returned index is mapped in that order.
        float[] fitness = { 0.9f, 0.20f, 0.2f }; //normal, coin, timer weight

        int randomSelection = RandomExtension.FitnessProportionateSelection (fitness);

        if (randomSelection == 0)
        {
            selectedBallType = BallType.normal;
        }
        else if (randomSelection == 1)
        {
            selectedBallType = BallType.coin;
        }
        else
        {
            selectedBallType = BallType.timer;
        }
        return selectedBallType;
    }

    private FallDirection FallDirectionTypeAI ()
    {
        FallDirection selectedFallDirection = FallDirection.down;

        // Down carries weight 1 and each side 0.5. An index outside 0 to 2 keeps the default of
        // down.
        float[] fitness = { 1f, 0.5f, 0.5f };

        int randomSelection = RandomExtension.FitnessProportionateSelection (fitness);

        if (randomSelection == 0)
        {
            selectedFallDirection = FallDirection.down;
        }
        else if (randomSelection == 1)
        {
            selectedFallDirection = FallDirection.right;
        }
        else if (randomSelection == 2)
        {
            selectedFallDirection = FallDirection.left;
        }
        return selectedFallDirection;
    }


    /// <summary>
    /// Coroutine form of one spawn step. It clears _readyToSpawn and picks a delay of 2 s below
    /// score 5, or 1.8 s otherwise. It then spawns one wave through SpawnBallAI, waits that delay
    /// and sets _readyToSpawn again.
    /// </summary>
    private IEnumerator SpawningBalls ()
    {
        _readyToSpawn = false;
        var score = SaveGameController.Instance.SaveGameData.Score;

        if (score < 5)
        {
            _spawnBallDelay = 2;
        }
        else if (score >= 5)
        {
            _spawnBallDelay = 1.8f;
        }
        else if (score > 10)
        {
            _spawnBallDelay = 1.6f;
        }
        else if (score > 15)
        {
            _spawnBallDelay = 1.4f;
        }

        SpawnBallAI ();
        // WaitForSeconds uses scaled time, so this wait stretches or stops with Time.timeScale.
        yield return new WaitForSeconds (_spawnBallDelay);
        _readyToSpawn = true;
    }

    #endregion Class Functions
}
