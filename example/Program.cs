using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene and plays one game on scripted input, as a player would,
/// printing what the game's own objects show at each step.
/// </summary>
public static class Program
{
    const float Frame = 1f / 60f;
    static GameScene s;

    public static void Main()
    {
        UnityEngine.Random.InitState(7);
        s = GameScene.Build();
        Engine.Frame(Frame);
        Print("Loaded");

        s.Tutorial.DisplayTutorial();
        Print($"Play pressed (time scale {Time.timeScale})");
        Engine.Frames(30, Frame);
        s.UI.UIHide();
        Print($"Tutorial closed (time scale {Time.timeScale}), countdown {s.CountdownText.text}");
        Engine.Frames(185, Frame);
        Print($"Countdown done, game plays {s.Game.GamePlayCounter}");

        Input.touchCount = 1;
        Input.mousePosition = new Vector3(900, 500);
        Engine.Frames(30, Frame);
        Input.touchCount = 0;
        Print($"Touched right: paddle x {s.Paddle.transform.position.x:0.00}");

        Ball normal = WaitForBall(WorldController.BallType.normal);
        s.EnterHoop(normal);
        Engine.Frame(Frame);
        Print($"Normal ball through the hoop: pop-up {(GameObject.Find("PlusOne(Clone)") != null ? "made" : "none")}");

        Ball coin = WaitForBall(WorldController.BallType.coin);
        s.EnterHoop(coin);
        Engine.Frame(Frame);
        Print("Coin ball through the hoop");

        Ball dropped = WaitForBall(WorldController.BallType.normal);
        dropped.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(s.Floor));
        Print($"Ball on the floor: explosion {(GameObject.Find("Explosion(Clone)") != null ? "made" : "none")}");

        int frames = 0;
        while (s.UI.ActiveUI == UIController.UIType.Game && frames++ < 60 * 60) Engine.Frame(Frame);
        Print($"Health bar empty after {frames * Frame:0.0} s: game over {s.Game.GameOverCounter}, fairness {s.Save.SaveGameData.AlphaModifier:0.000}");

        while (s.UI.ActiveUI != UIController.UIType.Game) s.UI.UIHide();
        s.World.GameContinue();
        Engine.Frames(120, Frame);
        Print("Continued");
        Console.WriteLine("Sounds played: " + string.Join(", ", AudioSource.playedClips));
    }

    /// <summary>Runs frames until a live ball of that type has spawned and had its first frame.</summary>
    static Ball WaitForBall(WorldController.BallType type)
    {
        for (int i = 0; i < 60 * 30; i++)
        {
            Ball ball = s.Balls().FirstOrDefault(b => b.GetBallType() == type && b.GetComponent<CircleCollider2D>().enabled);
            Engine.Frame(Frame);
            if (ball != null) return ball;
        }
        throw new InvalidOperationException("No " + type + " ball spawned");
    }

    static void Print(string step)
    {
        SaveGameData data = s.Save.SaveGameData;
        Console.WriteLine($"{step}\n  ActiveUI {s.UI.ActiveUI} | score label {s.ScoreText.text}, coin label {s.CoinText.text} | saved score {data.Score}, coins {data.Coin}"
            + $" | balls live {s.Balls().Count} | paddle x {s.Paddle.transform.position.x:0.00} | health {Fields.Get<float>(s.Hoop, "_health"):0.00}");
    }
}
