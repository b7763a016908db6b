/*
 * Exercises the game controller and the reusable animators by building a scene, writing private
 * fields through Fields.Set, stepping frames, and asserting on engine-side state such as
 * Time.timeScale, Application.openedURLs, the Debug logs and transform values. Each test begins
 * from GameScene.Build or the Animated helper, so it does not depend on what earlier tests left
 * behind. Host.Peak reads a value on every frame and keeps the maximum. That is how the tests
 * detect motion that has already returned to where it began.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ControllerTests
{
    /// <summary>
    /// The position the shake test expects the camera to return to. CameraOffset measures the
    /// distance from it, so a result of 0 means the camera is at rest.
    /// </summary>
    static readonly Vector3 CameraStart = new Vector3(0, 0, -10);

    static float CameraOffset() => (Camera.main.transform.position - CameraStart).magnitude;

    /// <summary>One animated object in a fresh scene, set up before play starts.</summary>
    static T Animated<T>(Action<T> setUp) where T : Component
    {
        Engine.NewScene();
        T animator = new GameObject("Animated").AddComponent<T>();
        // The start of (1,1) gives the animators a nonzero base; the position tests expect x to
        // settle back at 1.
        animator.transform.position = new Vector3(1, 1);
        // setUp runs before Engine.Play, so fields such as _animateOnStart are already in place
        // when play begins.
        setUp(animator);
        Engine.Play();
        return animator;
    }

    /// <summary>
    /// Each row pairs a setting with the frame rate and vSync count expected one frame later, e.g.
    /// Uncapped gives -1 and 1, and ThirtyFramesPerSecond gives 30 and 2.
    /// </summary>
    [Theory]
    [InlineData(GameController.TargetFrameRateType.Uncapped, -1, 1)]
    [InlineData(GameController.TargetFrameRateType.ThirtyFramesPerSecond, 30, 2)]
    [InlineData(GameController.TargetFrameRateType.SixtyFramesPerSecond, 60, 0)]
    public void FrameRateAndVSyncFollowTheSetting(GameController.TargetFrameRateType setting, int frameRate, int vSync)
    {
        GameScene s = GameScene.Build();
        Fields.Set(s.Game, "_targetFrameRate", setting);
        // One frame lets the controller pick up the changed _targetFrameRate before the assertions
        // run.
        Engine.Frame(Host.Frame);
        Assert.Equal(frameRate, Application.targetFrameRate);
        Assert.Equal(vSync, QualitySettings.vSyncCount);
        Assert.True(Input.multiTouchEnabled);
    }

    [Fact]
    public void PauseResumeAndVibrateOnlyWhenEnabled()
    {
        GameScene s = GameScene.Build();
        s.Game.PauseGame();
        Assert.Equal(0, Time.timeScale);
        s.Game.ResumeGame();
        Assert.Equal(1, Time.timeScale);
        // Vibrate is called twice, but only the first call is made while VibrateEnabled is on, so
        // a count of 1 shows the second call is suppressed.
        s.Game.Vibrate();
        s.Save.SaveGameData.VibrateEnabled = false;
        s.Game.Vibrate();
        Assert.Equal(1, Handheld.vibrations);
    }

    [Fact]
    public void ShakeCameraRunsOneShakeAtATimeAndEndsWhereItBegan()
    {
        GameScene s = GameScene.Build();
        s.Game.ShakeCamera(0.3f, 0.25f, 15, 90);
        // This second call, with a larger first argument, arrives while the first shake is
        // running. The test expects it to be ignored: after 0.4 s in total the camera is back at
        // CameraStart and stays there for the next second.
        s.Game.ShakeCamera(2f, 0.25f, 15, 90);
        Assert.True(Host.Peak(CameraOffset, 0.2f) > 0);
        Host.Seconds(0.2f);
        Assert.Equal(CameraStart, Camera.main.transform.position);
        Assert.Equal(0, Host.Peak(CameraOffset, 1));
        // Once the first shake has ended, a new shake is accepted again.
        s.Game.ShakeCamera(0.3f, 0.25f, 15, 90);
        Assert.True(Host.Peak(CameraOffset, 0.2f) > 0);
    }

    [Fact]
    public void RateGameOpensTheStoreAddressForThePlatform()
    {
        GameScene s = GameScene.Build();
        // On the platform the scene starts with, rating opens AndroidURL.
        s.Game.RateGame();
        Application.platform = RuntimePlatform.IPhonePlayer;
        s.Game.RateGame();
        // A Windows Store ARM player falls back to AndroidURL as well, while the iPhone call above
        // gets IOSURL with the write-review action appended; each of the three calls plays one
        // ButtonClick.
        Application.platform = RuntimePlatform.WSAPlayerARM;
        s.Game.RateGame();
        Assert.Equal(new[] { s.Game.AndroidURL, s.Game.IOSURL + "&action=write-review", s.Game.AndroidURL }, Application.openedURLs);
        Assert.Equal(3, AudioSource.playedClips.Count(c => c == "ButtonClick"));
    }

    [Fact]
    public void BeforePublishCheckLogsEachMissingSettingAndNumbersAreGrouped()
    {
        GameScene s = GameScene.Build();
        // With the settings GameScene.Build fills in, the check is expected to log nothing.
        s.Game.CheckGameControllerBeforePublish();
        Assert.Empty(Debug.errors);
        // Clearing these five settings should produce one error each, five in all.
        foreach (string setting in new[] { "_defaultIconRoundedSprite", "_uwpMicrosoftAdBannerAdUnitId", "_uwpMicrosoftAdBannerApplicationId", "_androidURL", "_iOSURL" })
            Fields.Set(s.Game, setting, null);
        s.Game.CheckGameControllerBeforePublish();
        Assert.Equal(5, Debug.errors.Count);

        // The invariant culture fixes the group separator as a comma, so the expected text does
        // not depend on the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("1,234,567", s.Game.NumberToStringCommaNumber(1234567));
        Assert.True(s.Game.CheckInternetAvailability());
        // Reachability counts as available until it is set to NotReachable here.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.False(s.Game.CheckInternetAvailability());
    }

    [Fact]
    public void DemoButtonsLogTheCutStringLogWeightedPicksAndShakeTheCamera()
    {
        GameScene s = GameScene.Build();
        // The demo is added after GameScene.Build so a main camera exists for ThirdDemoMethod to
        // shake.
        Demo demo = new GameObject("Demo").AddComponent<Demo>();
        demo.FirstDemoMethod();
        Assert.Equal(new[] { "dem" }, Debug.logs);
        // Clearing the logs makes the next count cover only SecondDemoMethod's output.
        Debug.logs.Clear();
        demo.SecondDemoMethod();
        // SecondDemoMethod should log 100 picks, each one of the three enemy names.
        Assert.Equal(100, Debug.logs.Count);
        Assert.All(Debug.logs, log => Assert.Contains(log, new[] { "Weak Enemy", "Medium Enemy", "Hard Enemy" }));
        demo.ThirdDemoMethod();
        Assert.True(Host.Peak(CameraOffset, 0.2f) > 0);
    }

    [Fact]
    public void PositionAnimatorMovesOutAndBackOnceOrRepeatingUntilStopped()
    {
        TransformPositionAnimator once = Animated<TransformPositionAnimator>(a =>
        {
            Fields.Set(a, "_animationPosition", new Vector2(1, 0));
            Fields.Set(a, "_repeat", false);
            Fields.Set(a, "_animateOnStart", true);
        });
        // With offset (1,0) and no repeat, x peaks at 2, one unit past its start of 1, and is back
        // at 1 after the 1.5 s window and for the next 3 s.
        Assert.Equal(2f, Host.Peak(() => once.transform.position.x, 1.5f), 3);
        Assert.Equal(1f, once.transform.position.x);
        Assert.Equal(1f, Host.Peak(() => once.transform.position.x, 3));

        TransformPositionAnimator repeating = Animated<TransformPositionAnimator>(a =>
        {
            Fields.Set(a, "_positionType", 1);
            // The peak of 3 rather than 4 (start 1 plus 3) shows that with _positionType 1 the
            // vector is read as a position, not an offset; _repeat keeps its default, and the
            // animation is still cycling after 1.5 s.
            Fields.Set(a, "_animationPosition", new Vector2(3, 0));
            Fields.Set(a, "_animateOnStart", true);
        });
        Host.Seconds(1.5f);
        Assert.Equal(3f, Host.Peak(() => repeating.transform.position.x, 1), 3);
        // Stopping returns x to its start of 1 and keeps it there.
        repeating.StopAnimation();
        Assert.Equal(1f, Host.Peak(() => repeating.transform.position.x, 3));
    }

    [Fact]
    public void ScaleAnimatorGrowsAndShrinksBack()
    {
        TransformScaleAnimator animator = Animated<TransformScaleAnimator>(a =>
        {
            Fields.Set(a, "_animationScale", new Vector2(2, 2));
            Fields.Set(a, "_repeat", false);
            Fields.Set(a, "_animateOnStart", true);
        });
        // The scale reaches the target 2 within 1.5 s and ends at exactly (1,1,1).
        Assert.Equal(2f, Host.Peak(() => animator.transform.localScale.y, 1.5f), 3);
        Assert.Equal(new Vector3(1, 1, 1), animator.transform.localScale);
    }

    [Fact]
    public void ScalePauseAnimatorPulsesWhileTheGameIsPaused()
    {
        // The set-up only stops game time. The pulse still peaks at 1.2 within 0.6 s, is near 1
        // after 0.4 s more, and peaks again, showing it keeps moving while timeScale is 0.
        TransformScalePauseAnimator animator = Animated<TransformScalePauseAnimator>(a => Time.timeScale = 0);
        Assert.Equal(1.2f, Host.Peak(() => animator.transform.localScale.x, 0.6f), 3);
        Host.Seconds(0.4f);
        Assert.Equal(1f, animator.transform.localScale.x, 2);
        Assert.Equal(1.2f, Host.Peak(() => animator.transform.localScale.x, 1), 3);
    }

    [Fact]
    public void ImageColorAnimatorFlashesUntilItStopsRepeating()
    {
        UIImageColorAnimator animator = Animated<UIImageColorAnimator>(a => Fields.Set(a, "_animateOnStart", true));
        Image image = animator.GetComponent<Image>();
        // 1 - green reaches 1 when the green channel hits 0; reaching it in two separate 1.5 s
        // windows shows that the flash repeats.
        Assert.Equal(1f, Host.Peak(() => 1 - image.color.g, 1.5f), 3);
        Assert.Equal(1f, Host.Peak(() => 1 - image.color.g, 1.5f), 3);
        // The cycle already running ends within the next 1.5 s, after which green stays at full
        // for the following 3 s.
        animator.StopRepeating();
        Host.Seconds(1.5f);
        Assert.Equal(0f, Host.Peak(() => 1 - image.color.g, 3));
    }

    [Fact]
    public void ImageSpriteAnimatorSwapsTheSpriteAndRestoresIt()
    {
        // Two distinct instances let Assert.Same tell which sprite the Image holds.
        Sprite source = new Sprite(), swapped = new Sprite();
        UIImageSpriteAnimator animator = Animated<UIImageSpriteAnimator>(a =>
        {
            a.GetComponent<Image>().sprite = source;
            Fields.Set(a, "_animationSprite", swapped);
            Fields.Set(a, "_animateOnStart", true);
        });
        // At 0.8 s the swapped sprite is showing, and by 1.0 s the original is back.
        Host.Seconds(0.8f);
        Assert.Same(swapped, animator.GetComponent<Image>().sprite);
        Host.Seconds(0.2f);
        Assert.Same(source, animator.GetComponent<Image>().sprite);

        // Switched off mid-animation and on again, it starts once more.
        animator.gameObject.SetActive(false);
        // A frame passes while the object is inactive, so the restart below begins from a disabled
        // state.
        Engine.Frame(Host.Frame);
        animator.gameObject.SetActive(true);
        animator.StartAnimation();
        Host.Seconds(0.8f);
        Assert.Same(swapped, animator.GetComponent<Image>().sprite);
    }

    [Fact]
    public void ButtonRippleGrowsFromThePressUnlessTheButtonIsNotInteractable()
    {
        Image circle = null;
        UIButtonAndroidNativeAnimation ripple = Animated<UIButtonAndroidNativeAnimation>(a =>
        {
            // The button sits at (100,100). A press at (130,120) should put the circle at (30,20),
            // the press relative to the button.
            a.gameObject.AddComponent<RectTransform>().position = new Vector3(100, 100);
            circle = new GameObject("Circle").AddComponent<Image>();
            circle.gameObject.AddComponent<RectTransform>();
            Fields.Set(a, "_circleImage", circle);
            Fields.Set(a, "_pressedColor", new Color(0, 0, 0, 0.3f));
        });
        RectTransform circleRect = circle.GetComponent<RectTransform>();
        Engine.Frame(Host.Frame);
        ripple.OnPointerDown(new PointerEventData { position = new Vector2(130, 120) });
        Engine.Frame(0); // tweens play from the next frame
        Assert.Equal(new Vector2(30, 20), circleRect.anchoredPosition);
        // The circle starts fully opaque; after 0.6 s it has grown to scale 1 and faded to alpha
        // 0.
        Assert.Equal(1f, circle.color.a);
        Host.Seconds(0.6f);
        Assert.Equal(1f, circleRect.localScale.x);
        Assert.Equal(0f, circle.color.a);

        ripple.GetComponent<Button>().interactable = false;
        ripple.OnPointerDown(new PointerEventData { position = new Vector2(100, 100) });
        Engine.Frame(0);
        // Had this press at the button's centre been handled, the circle would sit at (0,0);
        // staying at (30,20) shows it was ignored.
        Assert.Equal(new Vector2(30, 20), circleRect.anchoredPosition);
    }
}
