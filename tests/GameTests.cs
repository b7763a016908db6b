/*
 * Plays the game's main flow through the scene: the tutorial and countdown, pooled spawning, touch
 * control, hoop scoring, collisions, the health drain that ends a game, continuing or replaying,
 * hoop movement and saved progress. Tests start from GameScene.Build, or from Host.Started and
 * Host.Ended, which leave a game running or just ended. They then drive the game by frames and
 * SendMessage, reading private fields through Fields.Get.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using BallType = WorldController.BallType;
using UIType = UIController.UIType;

public class GameTests
{
    [Fact]
    public void PlayShowsThePausingTutorialThenTheCountdownStartsTheGame()
    {
        GameScene s = GameScene.Build();
        Engine.Frame(Host.Frame);
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Tutorial, s.UI.ActiveUI);
        // The tutorial pauses game time until UIHide closes it.
        Assert.Equal(0, Time.timeScale);
        Host.Seconds(1);
        s.UI.UIHide();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("3", s.CountdownText.text);
        // The countdown starts at 3, and the game begins only after about 3 s: at 2.9 s the Main
        // UI is still up and no ball exists.
        Host.Seconds(2.9f);
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
        Assert.Empty(s.BallList());

        Host.Seconds(0.2f);
        // At 3.1 s the Game UI is up with score 0, full health of 20, both sprite groups shown,
        // and the first play counted.
        Assert.Equal(UIType.Game, s.UI.ActiveUI);
        Assert.False(s.CountdownText.gameObject.activeSelf);
        Assert.Equal("0", s.ScoreText.text);
        Assert.Equal(20f, Fields.Get<float>(s.Hoop, "_health"));
        Assert.True(s.PaddleSprites.activeSelf && s.HoopSprites.activeSelf);
        Assert.Equal(1, s.Game.GamePlayCounter);
    }

    [Fact]
    public void PooledBallsSpawnInWavesAndAreReused()
    {
        GameScene s = Host.Started();
        List<GameObject> balls = s.BallList();
        Assert.Single(balls);
        Assert.Equal(7f, balls[0].transform.position.y);
        // At score 25 the next wave should be three balls, so after 1.4 s there are 1 + 3 = 4.
        s.Save.SaveGameData.Score = 25;
        Host.Seconds(1.4f);
        Assert.Equal(4, balls.Count);

        // balls is the live list, so a copy is taken; after GameContinue every ball should be one
        // of these, which shows the pool reuses objects.
        var made = balls.ToList();
        s.World.GameContinue();
        Host.Seconds(1.4f);
        Assert.NotEmpty(balls);
        Assert.All(balls, b => Assert.Contains(b, made));
    }

    [Fact]
    public void TouchMovesThePaddleTowardItUpToTheBoundary()
    {
        GameScene s = Host.Started();
        // With one touch, mousePosition acts as the touch point. (1080,960) lies to the right, so
        // the paddle is at 0.25 after one frame and at the boundary 1.9 after a second.
        Input.touchCount = 1;
        Input.mousePosition = new Vector3(1080, 960);
        Engine.Frame(Host.Frame);
        Assert.Equal(0.25f, s.Paddle.transform.position.x, 3);
        Host.Seconds(1);
        Assert.Equal(1.9f, s.Paddle.transform.position.x, 3);
        Input.mousePosition = new Vector3(0, 960);
        Host.Seconds(1);
        Assert.Equal(-1.9f, s.Paddle.transform.position.x, 3);

        // Without a touch the paddle ignores mousePosition and stays at -1.9.
        Input.touchCount = 0;
        Input.mousePosition = new Vector3(1080, 960);
        Host.Seconds(1);
        Assert.Equal(-1.9f, s.Paddle.transform.position.x, 3);
    }

    [Fact]
    public void BallsThroughTheHoopScoreCoinAndHealth()
    {
        GameScene s = Host.Started();
        Ball normal = Host.Spawned(s, BallType.normal);
        s.EnterHoop(normal);
        // The point is already written to SaveGameData.json in the save folder, and the scored
        // ball is switched off: collider disabled and sprite transparent.
        string saved = File.ReadAllText(Path.Combine(s.SaveFolder, "SaveGameData.json"));
        Assert.Equal(1, JsonUtility.FromJson<SaveGameData>(saved).Score);
        Assert.Equal("1", s.ScoreText.text);
        Assert.Equal(ColorExtension.HexToColor("#FFFFFFFF"), Host.PopUpColor());
        Assert.Equal(new[] { "HoopCollect" }, AudioSource.playedClips);
        Assert.False(normal.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(0f, normal.GetComponent<SpriteRenderer>().color.a);

        Host.Seconds(1.3f);
        // A coin ball adds to both score and coin, and its pop-up takes a different colour.
        s.EnterHoop(Host.Spawned(s, BallType.coin));
        Assert.Equal(2, s.Save.SaveGameData.Score);
        Assert.Equal(1, s.Save.SaveGameData.Coin);
        Assert.Equal("1", s.CoinText.text);
        Assert.Equal(ColorExtension.HexToColor("#FFB236EF"), Host.PopUpColor());

        Host.Seconds(1.3f);
        Ball timer = Host.Spawned(s, BallType.timer);
        // At health 5 a timer ball raises health by 2 to 7.
        Fields.Set(s.Hoop, "_health", 5f);
        s.EnterHoop(timer);
        Assert.Equal(7f, Fields.Get<float>(s.Hoop, "_health"));
        Assert.Equal(ColorExtension.HexToColor("#5BFFFFFF"), Host.PopUpColor());
    }

    [Fact]
    public void FloorSwitchesTheBallOffWithAnExplosionAndTopOnlySwitchesItOff()
    {
        GameScene s = Host.Started();
        Ball floored = Host.Spawned(s, BallType.normal);
        // The collision is sent through SendMessage, as the physics engine would deliver it.
        // Hitting the floor disables the ball, spawns an Explosion clone and plays FloorCollision.
        floored.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(s.Floor));
        Assert.False(floored.GetComponent<CircleCollider2D>().enabled);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Equal(new[] { "FloorCollision" }, AudioSource.playedClips);

        // Removing the explosion lets the Null check below see only what the top collision
        // creates.
        Object.Destroy(GameObject.Find("Explosion(Clone)"));
        Ball topped = Host.Spawned(s, BallType.normal);
        topped.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(s.Top));
        Assert.False(topped.GetComponent<CircleCollider2D>().enabled);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        // The top disables the ball with no explosion and no clip, so only the floor clip remains.
        Assert.Single(AudioSource.playedClips);
    }

    [Fact]
    public void HealthDrainsAfterTheFirstPointAndEndsTheGame()
    {
        GameScene s = Host.Started();
        // Health does not drain before the first point: at score 0 the game is still running after
        // 25 s.
        Host.Seconds(25);
        Assert.Equal(UIType.Game, s.UI.ActiveUI);
        s.EnterHoop(Host.Spawned(s, BallType.normal));
        // After the point, the health of 20 lasts past 19 s and is gone by 21 s.
        Host.Seconds(19);
        Assert.Equal(UIType.Game, s.UI.ActiveUI);

        Host.Seconds(2);
        Assert.Equal(UIType.GameContinue, s.UI.ActiveUI);
        Assert.False(s.PaddleSprites.activeSelf || s.HoopSprites.activeSelf);
        // Game over deactivates every pooled ball, counts the game and raises AlphaModifier.
        Assert.All(Fields.Get<List<GameObject>>(PoolController.Instance, "_ballPool"), b => Assert.False(b.activeSelf));
        Assert.Equal(1, s.Game.GameOverCounter);
        Assert.True(s.Save.SaveGameData.AlphaModifier > 0);
        Host.Seconds(3);
        Assert.Empty(s.BallList());
    }

    [Fact]
    public void ContinueKeepsTheScoreAndSpawnsAgain()
    {
        GameScene s = Host.Ended();
        s.UI.UIHide();
        // Continuing skips the countdown; balls appear within 0.1 s and the score of 1 is kept.
        s.World.GameContinue();
        Assert.Equal(UIType.Game, s.UI.ActiveUI);
        Host.Seconds(0.1f);
        Assert.NotEmpty(s.Balls());
        Assert.Equal(1, s.Save.SaveGameData.Score);
        Assert.True(s.PaddleSprites.activeSelf && s.HoopSprites.activeSelf);
    }

    [Fact]
    public void PlayAgainFromTheContinuePanelStartsANewGame()
    {
        GameScene s = Host.Ended();
        // Starting the tutorial from the continue panel begins a new game. The countdown runs
        // while GameContinue stays active, then score resets and the play counter reaches 2.
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Tutorial, s.UI.ActiveUI);
        s.UI.UIHide();
        Host.Seconds(2.9f);
        Assert.Equal(UIType.GameContinue, s.UI.ActiveUI);
        Host.Seconds(0.2f);
        Assert.Equal(UIType.Game, s.UI.ActiveUI);
        Assert.Equal(0, s.Save.SaveGameData.Score);
        Assert.Equal(2, s.Game.GamePlayCounter);
        // Popping the Game UI goes back to Main.
        s.UI.PopUI();
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
    }

    [Fact]
    public void HoopMovesAfterItsIntervalAndPlatformsShowWithTheScore()
    {
        GameScene s = Host.Started();
        Host.Seconds(1.1f);
        Vector3 resting = s.Hoop.transform.position;
        Host.Seconds(8.7f);
        // The hoop stays in place for another 8.7 s, moves within the next 0.4 s, and is still
        // moving a second later.
        Assert.Equal(resting, s.Hoop.transform.position);
        Host.Seconds(0.4f);
        Vector3 moving = s.Hoop.transform.position;
        Host.Seconds(1);
        Assert.NotEqual(resting, moving);
        Assert.NotEqual(moving, s.Hoop.transform.position);
        Assert.False(s.LeftPlatform.activeSelf);

        // Score 10 shows the left platform within 5 s, and score 20 shows the right one.
        s.Save.SaveGameData.Score = 10;
        Host.Seconds(5);
        Assert.True(s.LeftPlatform.activeSelf);
        Assert.False(s.RightPlatform.activeSelf);
        s.Save.SaveGameData.Score = 20;
        Host.Seconds(6);
        Assert.True(s.RightPlatform.activeSelf);
    }

    [Fact]
    public void CoinsAndShopSurviveARestart()
    {
        GameScene s = GameScene.Build();
        s.Save.SaveGameData.Coin = 30;
        // Item 1 takes 25 of the 30 coins; building again from the same save folder reloads both
        // the coins and the ownership.
        s.Shop.InteractItem(1);

        GameScene again = GameScene.Build(s.SaveFolder);
        // One frame lets the new scene's UI show the loaded coin count.
        Engine.Frame(Host.Frame);
        Assert.Equal(5, again.Save.SaveGameData.Coin);
        Assert.True(again.Save.SaveGameData.OwnShopItemArray[1]);
        Assert.Equal("5", again.CoinText.text);
    }
}
