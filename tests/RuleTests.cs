/*
 * Checks the numeric rules behind difficulty and the prompts: each test sets the inputs directly
 * and reads back private fields or the UI. Table-driven tests walk band edges in order, so each
 * row runs in the scene the row before it left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void SpawnDelayAndWaveSizeFollowScoreBands()
    {
        GameScene s = Host.Started();
        List<GameObject> balls = s.BallList();
        // Each row gives a score and the delay and wave size the next spawn should use, on band
        // edges, e.g. 50 still spawns 3 while 51 spawns 4.
        var bands = new (int score, float delay, int wave)[]
        {
            (1, 1.35f, 1), (2, 1.35f, 2), (9, 1.35f, 2), (10, 1.325f, 2), (19, 1.325f, 2), (20, 1.3f, 3), (30, 1.25f, 3),
            (45, 1.2f, 3), (50, 1.15f, 3), (51, 1.15f, 4), (70, 1.1f, 4), (90, 1.05f, 4), (110, 1.0f, 4)
        };
        foreach (var (score, delay, wave) in bands)
        {
            s.Save.SaveGameData.Score = score;
            // Health is reset on each row so the waits for spawns never end the game.
            Fields.Set(s.Hoop, "_health", 20f);
            int before = balls.Count;
            while (balls.Count == before) Engine.Frame(Host.Frame);
            Assert.Equal(wave, balls.Count - before);
            Assert.Equal(delay, Fields.Get<float>(s.World, "_spawnBallDelay"));
        }
    }

    [Fact]
    public void HealthRefillShrinksWithScoreLosesAboveHalfAndCaps()
    {
        GameScene s = Host.Started();
        Ball ball = Host.Spawned(s, WorldController.BallType.normal);
        // The refill at health 5 shrinks with score: 9 adds 1, 10 adds 0.9, and 200 adds 0.3. At
        // health 10 the gain is 0.8 instead of 1, and 19.9 + 1 is capped at 20.
        var cases = new (int score, float health, float expected)[]
        {
            (9, 5, 6), (10, 5, 5.9f), (20, 5, 5.8f), (40, 5, 5.7f), (60, 5, 5.6f), (80, 5, 5.5f), (100, 5, 5.45f),
            (130, 5, 5.4f), (160, 5, 5.35f), (199, 5, 5.35f), (200, 5, 5.3f), (0, 10, 10.8f), (0, 19.9f, 20)
        };
        foreach (var (score, health, expected) in cases)
        {
            s.Save.SaveGameData.Score = score;
            Fields.Set(s.Hoop, "_health", health);
            // The same ball is sent to the hoop each row, so the refill is measured without
            // waiting for spawns.
            s.Hoop.gameObject.SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
            Assert.Equal(expected, Fields.Get<float>(s.Hoop, "_health"), 4);
        }
    }

    [Fact]
    public void HoopIntervalBandsTakeSeventyIntoTheFastest()
    {
        GameScene s = Host.Started();
        // Scores 0–19 give 6, 20–69 give 5, and 70 and above give 4; one frame lets the hoop pick
        // up the new score.
        foreach (var (score, interval) in new[] { (0, 6), (19, 6), (20, 5), (69, 5), (70, 4), (71, 4) })
        {
            s.Save.SaveGameData.Score = score;
            Engine.Frame(Host.Frame);
            Assert.Equal(interval, Fields.Get<int>(s.Hoop, "_timeBetweenMovement"));
        }
    }

    [Fact]
    public void FairnessStepsGrowWithStreaksTurnWithDirectionAndClamp()
    {
        GameScene s = GameScene.Build();
        SaveGameData data = s.Save.SaveGameData;
        // _base is read from the component, so the expectations are written in terms of it.
        float b = Fields.Get<float>(s.Fairness, "_base");
        // Below the target of 10 the value rises by 0.001 times base to the streak length.
        s.Fairness.AdjustFairness();
        Assert.Equal(0.001f * b, data.AlphaModifier, 6);
        s.Fairness.AdjustFairness();
        Assert.Equal(0.001f * (b + b * b), data.AlphaModifier, 6);
        // A pass restarts the streak and turns the direction; a miss after passes does the same.
        data.Score = 10;
        s.Fairness.AdjustFairness();
        Assert.Equal(0.001f * (b + b * b - 1), data.AlphaModifier, 6);
        s.Fairness.AdjustFairness();
        // A second pass adds a step of 0.001b against the direction: b + b² - 1 - b = b² - 1. The
        // following miss adds 0.001·1 back, giving b².
        Assert.Equal(0.001f * (b * b - 1), data.AlphaModifier, 6);
        data.Score = 0;
        s.Fairness.AdjustFairness();
        Assert.Equal(0.001f * b * b, data.AlphaModifier, 6);
        // Rebuilding from the same folder shows that the value was saved.
        Assert.Equal(data.AlphaModifier, GameScene.Build(s.SaveFolder).Save.SaveGameData.AlphaModifier);

        s = GameScene.Build();
        data = s.Save.SaveGameData;
        data.AlphaModifier = 0.1995f;
        s.Fairness.AdjustFairness();
        // 0.1995 plus a step would pass 0.2 and is clamped there.
        Assert.Equal(0.2f, data.AlphaModifier);
        data.Score = 10;
        data.AlphaModifier = 0.0005f;
        s.Fairness.AdjustFairness();
        // 0.0005 minus a step would go below 0 and is clamped at 0.
        Assert.Equal(0f, data.AlphaModifier);
        Fields.Set(s.Fairness, "_targetScore", 0);
        data.Score = 0;
        s.Fairness.AdjustFairness();
        Assert.Equal(0f, data.AlphaModifier);
    }

    [Fact]
    public void RatePromptRefusesOnWindowsStoreWhenAnsweredSnoozedOrBeforeFivePlays()
    {
        GameScene s = GameScene.Build();
        SaveGameData data = s.Save.SaveGameData;
        // Four plays are not enough; the fifth allows the prompt.
        for (int i = 0; i < 4; i++) s.Game.IncrementGamePlayCounter();
        Assert.False(s.RateGame.CanDisplay());
        s.Game.IncrementGamePlayCounter();
        Assert.True(s.RateGame.CanDisplay());

        // A Windows Store player refuses. On Android the prompt is refused while UIRateGameEnabled
        // is off or while the next show time, kept in ticks, is still ahead.
        Application.platform = RuntimePlatform.WSAPlayerX86;
        Assert.False(s.RateGame.CanDisplay());
        Application.platform = RuntimePlatform.Android;
        data.UIRateGameEnabled = false;
        Assert.False(s.RateGame.CanDisplay());
        data.UIRateGameEnabled = true;
        data.UIRateGameNextShowTime = DateTime.Now.AddMinutes(30).Ticks;
        Assert.False(s.RateGame.CanDisplay());
        data.UIRateGameNextShowTime = DateTime.Now.AddMinutes(-1).Ticks;
        Assert.True(s.RateGame.CanDisplay());
    }

    [Fact]
    public void SliderLightsStarsByThreshold()
    {
        GameScene s = GameScene.Build();
        var thresholds = new (float value, int stars)[]
        {
            (1f, 5), (0.001f, 0), (0.002f, 1), (0.16f, 1), (0.17f, 2), (0.40f, 2), (0.41f, 3), (0.63f, 3), (0.64f, 4), (0.85f, 4), (0.86f, 5)
        };
        foreach (var (value, stars) in thresholds)
        {
            s.StarSlider.value = value;
            Assert.Equal(stars, Host.LitStars(s));
        }
    }
}
