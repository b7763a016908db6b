/*
 * Drives the game's menu screens end to end on a scene built fresh by GameScene.Build in each
 * test: the shop, the rate prompt, the tutorial, the counting coin and score labels, and the
 * analytics events they send. Each test calls the screens' public methods and advances time with
 * Host.Seconds. It then checks which screen UIController reports as active and what the labels,
 * sprites and save data hold. Save data fields are set directly to reach a state, and private
 * tutorial fields are read or forced through Fields.Get and Fields.Set.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;
using UIType = UIController.UIType;

public class UITests
{
    [Fact]
    public void ShopBuysWithEnoughCoinsRefusesWithTooFewAndEquipsOwnedThemes()
    {
        GameScene s = GameScene.Build();
        Engine.Frame(Host.Frame);
        s.Shop.Display(true);
        Assert.Equal(UIType.Shop, s.UI.ActiveUI);
        Assert.Equal("EQUIPPED", s.ShopInfos[0].text);
        Assert.Equal("TAP TO PURCHASE", s.ShopInfos[1].text);

        // A fresh save cannot afford item 1, so this tap only shows the warning, which is gone two
        // seconds later, and ownership stays false.
        s.Shop.InteractItem(1);
        Assert.True(s.InfoText.gameObject.activeSelf);
        Assert.Equal("NOT ENOUGH COINS", s.InfoText.text);
        Assert.False(s.Save.SaveGameData.OwnShopItemArray[1]);
        Host.Seconds(2);
        Assert.False(s.InfoText.gameObject.activeSelf);

        // Thirty coins dropping to five shows item 1 costs 25 here. Buying marks it owned and
        // hides its price, but the border keeps the green sprite until a second tap equips the
        // item.
        s.Save.SaveGameData.Coin = 30;
        s.Shop.InteractItem(1);
        Assert.Equal(5, s.Save.SaveGameData.Coin);
        Assert.True(s.Save.SaveGameData.OwnShopItemArray[1]);
        Assert.Equal("TAP TO EQUIP", s.ShopInfos[1].text);
        Assert.False(s.ShopPrices[1].transform.parent.gameObject.activeSelf);
        Assert.Same(s.Assets.NeonBorderGreen, s.NeonBorder.sprite);

        s.Shop.InteractItem(1);
        Assert.Equal(1, s.Save.SaveGameData.CurrentEquippedShopItem);
        Assert.Equal("EQUIPPED", s.ShopInfos[1].text);
        Assert.Same(s.Assets.NeonBorderYellow, s.NeonBorder.sprite);

        s.UI.UIHide();
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
        // The background is still up when the screen is hidden and is off half a second later.
        Host.Seconds(0.5f);
        Assert.False(s.Background.gameObject.activeSelf);
    }

    [Fact]
    public void RatePromptShowsFromTheFifthPlayAndAnswersOpenStoreMailOrSnooze()
    {
        GameScene s = GameScene.Build();
        // Four counted plays still lead to the continue screen; only after the fifth does the same
        // call open the rate prompt.
        for (int i = 0; i < 4; i++) s.Game.IncrementGamePlayCounter();
        s.UI.UIGameContinue();
        Assert.Equal(UIType.GameContinue, s.UI.ActiveUI);
        s.UI.UIHide();
        s.Game.IncrementGamePlayCounter();
        s.UI.UIGameContinue();
        Assert.Equal(UIType.RateGame, s.UI.ActiveUI);

        // A slider value of 0.5 lights three stars, and Yes then opens the store link. Answering
        // disables the prompt and returns to the continue screen with no stars lit.
        s.StarSlider.value = 0.5f;
        Assert.Equal(3, Host.LitStars(s));
        s.RateGame.Yes();
        Assert.Equal(s.Game.AndroidURL, Application.openedURLs.Last());
        Assert.False(s.Save.SaveGameData.UIRateGameEnabled);
        Assert.False(s.RateGame.CanDisplay());
        Assert.Equal(UIType.GameContinue, s.UI.ActiveUI);
        Assert.Equal(0, Host.LitStars(s));

        s.Save.SaveGameData.UIRateGameEnabled = true;
        s.RateGame.Display(false);
        // At 0.3 the same Yes opens a prefilled feedback mail instead of the store, and the prompt
        // is still disabled.
        s.StarSlider.value = 0.3f;
        s.RateGame.Yes();
        Assert.Equal("mailto:feedback@games.example?subject=Game%20Issue%20-%20Android%20V1.0&body=Please%20tell%20us%20your%20issue%3A%20", Application.openedURLs.Last());
        Assert.False(s.Save.SaveGameData.UIRateGameEnabled);

        s.Save.SaveGameData.UIRateGameEnabled = true;
        s.RateGame.Display(false);
        // No leaves the prompt enabled but stores a next-show time in ticks about a day ahead, so
        // CanDisplay stays false until then.
        s.RateGame.No();
        Assert.InRange(new DateTime(s.Save.SaveGameData.UIRateGameNextShowTime) - DateTime.Now, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));
        Assert.False(s.RateGame.CanDisplay());
        Assert.Equal(UIType.GameContinue, s.UI.ActiveUI);
    }

    [Fact]
    public void TutorialShowsOnFirstPlaysOrAlwaysAndDisabledGoesToTheCountdown()
    {
        GameScene s = GameScene.Build();
        // On the first counted play the tutorial shows. While it is shown, the hint's peak over
        // one second is 20 units; once hidden it is 0.
        s.Game.IncrementGamePlayCounter();
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Tutorial, s.UI.ActiveUI);
        // The hints loop while shown; hidden, they rest where they began.
        RectTransform paddleDrag = Fields.Get<RectTransform>(s.Tutorial, "_paddleDragRectTransform");
        Assert.Equal(20f, Host.Peak(() => paddleDrag.anchoredPosition.x, 1), 3);
        Host.Seconds(0.5f);
        s.UI.UIHide();
        Assert.Equal(0f, Host.Peak(() => paddleDrag.anchoredPosition.x, 1));

        s = GameScene.Build();
        // A second play skips the tutorial and starts the countdown, unless _displayType is forced
        // to 1, which shows it again.
        s.Game.IncrementGamePlayCounter();
        s.Game.IncrementGamePlayCounter();
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
        Assert.True(s.CountdownText.gameObject.activeSelf);
        Fields.Set(s.Tutorial, "_displayType", 1);
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Tutorial, s.UI.ActiveUI);

        s = GameScene.Build();
        // With the tutorial turned off, the main screen stays until the countdown hands over to
        // the game within 3.1 seconds.
        Fields.Set(s.Tutorial, "_tutorialEnabled", false);
        s.Tutorial.DisplayTutorial();
        Assert.Equal(UIType.Main, s.UI.ActiveUI);
        Host.Seconds(3.1f);
        Assert.Equal(UIType.Game, s.UI.ActiveUI);
    }

    [Fact]
    public void LabelsCountThroughValuesBeforeLanding()
    {
        GameScene s = GameScene.Build();
        Engine.Frame(Host.Frame);
        s.Save.SaveGameData.Coin = 100;
        s.Save.SaveGameData.Score = 100;
        s.ViewCoin.UpdateCoinText(1);
        s.ViewScore.UpdateScoreText(1);
        // Half a second in, both labels show an in-between value; by 1.1 seconds they read 100.
        Host.Seconds(0.5f);
        Assert.InRange(int.Parse(s.CoinText.text), 1, 99);
        Assert.InRange(int.Parse(s.ScoreText.text), 1, 99);
        Host.Seconds(0.6f);
        Assert.Equal("100", s.CoinText.text);
        Assert.Equal("100", s.ScoreText.text);

        // A newer value interrupts the running count: the labels land on it and stay.
        s.Save.SaveGameData.Coin = s.Save.SaveGameData.Score = 200;
        s.ViewCoin.UpdateCoinText(1);
        s.ViewScore.UpdateScoreText(1);
        Host.Seconds(0.5f);
        // The second update arrives midway through the first count, with 0 passed instead of 1.
        s.Save.SaveGameData.Coin = s.Save.SaveGameData.Score = 201;
        s.ViewCoin.UpdateCoinText(0);
        s.ViewScore.UpdateScoreText(0);
        Host.Seconds(1);
        Assert.Equal("201", s.CoinText.text);
        Assert.Equal("201", s.ScoreText.text);
    }

    [Fact]
    public void RatePromptShopAndTutorialSendAnalyticsEvents()
    {
        GameScene s = GameScene.Build();
        s.Tutorial.DisplayTutorial();
        s.UI.UIHide();
        s.Shop.Display(true);
        s.UI.UIHide();
        // Five plays make the prompt displayable. The tracker then holds one event per screen
        // shown, in display order.
        for (int i = 0; i < 5; i++) s.Game.IncrementGamePlayCounter();
        s.RateGame.Display(false);
        Assert.Equal(new[] { "UITutorial", "UIShop", "UIRateGame" }, AnalyticsTracker.sentEvents);
    }
}
