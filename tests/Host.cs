using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's scene as the example does: frames, the scripts' buttons and SendMessage for physics.</summary>
static class Host
{
    public const float Frame = 1f / 60f;

    public static void Seconds(float seconds) => Engine.Frames((int)Math.Round(seconds / Frame), Frame);

    /// <summary>The highest value read over the frames of that many seconds.</summary>
    public static float Peak(Func<float> read, float seconds)
    {
        float peak = float.MinValue;
        for (int i = 0; i < (int)Math.Round(seconds / Frame); i++)
        {
            Engine.Frame(Frame);
            peak = Math.Max(peak, read());
        }
        return peak;
    }

    /// <summary>Play, close the tutorial, and the countdown: the first game runs.</summary>
    public static GameScene Started()
    {
        GameScene s = GameScene.Build();
        Engine.Frame(Frame);
        s.Tutorial.DisplayTutorial();
        s.UI.UIHide();
        Seconds(3.1f);
        return s;
    }

    /// <summary>A started game that scored one point and ran until the health bar emptied.</summary>
    public static GameScene Ended()
    {
        GameScene s = Started();
        s.EnterHoop(Spawned(s, WorldController.BallType.normal));
        Seconds(21);
        return s;
    }

    /// <summary>A live spawned ball that has had its first frame, set up as the given type.</summary>
    public static Ball Spawned(GameScene s, WorldController.BallType type)
    {
        while (!s.Balls().Any(b => b.GetComponent<CircleCollider2D>().enabled)) Engine.Frame(Frame);
        Ball ball = s.Balls().First(b => b.GetComponent<CircleCollider2D>().enabled);
        Engine.Frame(Frame);
        ball.SetUp(type);
        return ball;
    }

    /// <summary>The rate prompt's stars in the lit colour.</summary>
    public static int LitStars(GameScene s) => s.Stars.Count(star => star.color.Equals(ColorExtension.HexToColor("#009688FF")));

    /// <summary>The pop-up's colour on the next frame, before time moves on: where its fade begins.</summary>
    public static Color PopUpColor()
    {
        Engine.Frame(0);
        return UnityEngine.Object.FindObjectOfType<PopUpSprite>().GetComponent<SpriteRenderer>().color;
    }
}
