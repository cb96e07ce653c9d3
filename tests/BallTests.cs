/*
 * Tests the ball screen through a Play object that starts the game and takes steps such as "press
 * <path> <method>" and "wait <seconds>". The checks cover labels, active flags, gauge x scales,
 * UserManager's counts and the ad callbacks sent to IronSourceEvents.
 */
using UnityEngine;
using Xunit;

public class BallTests
{
    /// <summary>
    /// Each ball entry is a child of this path, named after its kind, such as Basic, Gold or
    /// Player.
    /// </summary>
    const string Grid = "UIManager/Ball/NewBall/Grid/";

    /// <summary>
    /// A gauge's fill is its x scale, so 0.5 means half full. An entry that is not active makes
    /// GameObject.Find return null, and this then throws.
    /// </summary>
    static float Gauge(string ball) => GameObject.Find(Grid + ball).transform.Find("Condition/gauge").localScale.x;

    [Fact]
    public void Ball_screen_shows_the_count_locks_prices_and_a_gauge_that_play_fills()
    {
        using var play = new Play();
        play.Start();
        // A fresh start owns one of the nine balls.
        Assert.Equal("1/9", Play.Label("UIManager/Ball/CountLabel"));
        Assert.True(Play.Active(Grid + "Basic/Name") && !Play.Active(Grid + "Basic/Gray"));
        Assert.True(Play.Active(Grid + "Gold/Gray") && !Play.Active(Grid + "Gold/Name"));
        Assert.Equal("100", Play.Label(Grid + "Gold/Coin/CoinLabel"));
        Assert.False(Play.Active(Grid + "Hidden"));
        Assert.Equal(0, Gauge("Player"));

        play.Run();
        play.Crash();
        play.Do("press UIManager OnClickHome");
        // One game played out of the two that "Play 2 games." asks for gives 1/2 = 0.5.
        Assert.Equal(0.5f, Gauge("Player"));

        // A second start on the same day is still the first day played.
        play.Start();
        // PlayDay stays at one of two days, so the Daily gauge reads 0.5, the same as with PlayDay
        // 1 in the gauge test.
        Assert.Equal(0.5f, Gauge("Daily"));
    }

    [Fact]
    public void Selecting_a_ball_dresses_the_stage_ball_and_the_random_entry_picks_an_owned_one()
    {
        using var play = new Play();
        // Set before Start, so the game reads it on its first load.
        PlayerPrefs.SetString("Balls", "3");
        play.Start();
        Assert.True(Play.Active(Grid + "Random/Select"));
        play.Run();
        // The stage is a copy of a prefab, so its name carries the "(Clone)" suffix that
        // Engine.Copy adds.
        Assert.Contains(Play.Find<MeshRenderer>("Stage(Clone)/Sphere").material.name, new[] { "mat_basic", "mat_gold" });
        play.Crash();

        play.Do("press UIManager OnClickHome", "press " + Grid + "Basic OnClickBall");
        // The Basic entry is ball 2 and Gold is ball 3, as the purchase test shows.
        Assert.Equal(2, UserManager.Instance.GetCurrentBallId());
        Assert.True(Play.Active(Grid + "Basic/Select") && !Play.Active(Grid + "Random/Select"));
        play.Run();
        Assert.Equal("mat_basic", Play.Find<MeshRenderer>("Stage(Clone)/Sphere").material.name);
    }

    [Fact]
    public void Buying_short_of_coins_offers_a_video_whose_coins_then_buy_the_ball()
    {
        using var play = new Play();
        play.Start();
        play.Do("press " + Grid + "Gold OnClickBall");
        Assert.Equal("Buy this ball with coins.", Play.Label("UIManager/Ball/Popup/UnlockExplain"));
        play.Do("press UIManager/Ball OnClickCoinBt");
        Assert.False(Play.Active("UIManager/Ball/Popup"));
        // A fresh start has 0 coins, less than the Gold ball's price of 100.
        Assert.Equal("Not enough coins.\nWatch a video to earn 100 coins?", Play.Label("UIManager/Ball/CoinPopup/Desc"));

        play.Do("press UIManager/Ball OnClickEarnCoin", "wait 0.1");
        Assert.False(Play.Active("UIManager/Ball/CoinPopup"));
        Assert.Equal("100", Play.Label("UIManager/Main/CoinLabel"));
        // Coins from a video raise GetCoin but leave GetCoinSum at 0.
        Assert.Equal(0, UserManager.Instance.GetCoinSum());

        play.Do("press " + Grid + "Gold OnClickBall", "press UIManager/Ball OnClickCoinBt");
        // The 100 earned pays the price of 100, so 100 − 100 = 0.
        Assert.Equal(0, UserManager.Instance.GetCoin());
        Assert.Equal(3, UserManager.Instance.GetCurrentBallId());
        Assert.Equal("2/9", Play.Label("UIManager/Ball/CountLabel"));
        Assert.True(Play.Active(Grid + "Gold/Name") && Play.Active(Grid + "Gold/Select"));
    }

    [Fact]
    public void Unlocking_works_once_the_condition_holds()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        play.Crash();
        // The second game makes two, which meets Player's "Play 2 games." condition.
        play.Do("press UIManager OnClickRetry", "wait 3.1");
        play.Crash();
        play.Do("press UIManager OnClickHome");
        Assert.True(Play.Active(Grid + "Player/UnLock"));

        play.Do("press " + Grid + "Player OnClickBall");
        Assert.Equal("Play 2 games.", Play.Label("UIManager/Ball/Popup/UnlockExplain"));
        play.Do("press UIManager/Ball OnClickUnlockBt");
        Assert.True(UserManager.Instance.HasBall(6));
        Assert.Equal(6, UserManager.Instance.GetCurrentBallId());
        Assert.Equal("2/9", Play.Label("UIManager/Ball/CountLabel"));
    }

    [Fact]
    public void Gauges_of_the_seven_unlock_kinds_show_progress_clamped_or_the_unlock_button()
    {
        using var play = new Play();
        // Today's date, in the same yyyyMMdd form, makes the start count as the same day, so
        // PlayDay stays 1.
        PlayerPrefs.SetString("LastPlayDate", System.DateTime.Now.ToString("yyyyMMdd"));
        PlayerPrefs.SetInt("PlayDay", 1);
        PlayerPrefs.SetInt("GameCount", 1);
        PlayerPrefs.SetInt("CoinSum", 20);
        PlayerPrefs.SetInt("BestRecord", 5);
        PlayerPrefs.SetInt("BestNoCoinScore", 5);
        play.Start();

        // The comparison uses 4 decimals because 1/3f has no exact float value.
        Assert.Equal(1 / 3f, Gauge("Crowd"), 4);
        Assert.Equal(0.5f, Gauge("Daily"));
        Assert.Equal(0.5f, Gauge("Player"));
        Assert.True(Play.Active(Grid + "Collector/UnLock") && !Play.Active(Grid + "Collector/Condition"));
        Assert.Equal(0.5f, Gauge("Master"));
        Assert.Equal(0f, Gauge("Rich"));
        Assert.True(Play.Active(Grid + "Pure/UnLock"));

        play.Do("press " + Grid + "Master OnClickBall");
        // The popup's yellow gauge shows the same fill as the entry's gauge.
        Assert.Equal(0.5f, GameObject.Find("UIManager/Ball/Popup/GaugeBg/GaugeYellow").transform.localScale.x);
        play.Do("press UIManager/Ball OnClickPopupExitBt", "press " + Grid + "Rich OnClickBall");
        Assert.Equal(0f, GameObject.Find("UIManager/Ball/Popup/GaugeBg/GaugeYellow").transform.localScale.x);
        play.Do("press UIManager/Ball OnClickPopupExitBt", "press " + Grid + "Pure OnClickBall");
        // A condition already met shows the UnLock button in place of the gauge.
        Assert.True(Play.Active("UIManager/Ball/Popup/UnLock") && !Play.Active("UIManager/Ball/Popup/GaugeBg"));
    }

    [Fact]
    public void Reward_video_pays_once_it_is_both_rewarded_and_closed_in_either_order()
    {
        using var play = new Play();
        play.Start();
        // The ad callbacks below reach this object through SendMessage, which calls the named
        // method on every component.
        var events = GameObject.Find("IronSourceEvents");

        play.Do("press UIManager/Ball OnClickEarnCoin");
        events.SendMessage("onRewardedVideoAdRewarded");
        Assert.Equal(0, UserManager.Instance.GetCoin());
        events.SendMessage("onRewardedVideoAdClosed");
        // Payment needs both the reward and the close, so 0 becomes 100 only after the second
        // callback.
        Assert.Equal(100, UserManager.Instance.GetCoin());

        play.Do("press UIManager/Ball OnClickEarnCoin");
        events.SendMessage("onRewardedVideoAdClosed");
        Assert.Equal(100, UserManager.Instance.GetCoin());
        events.SendMessage("onRewardedVideoAdRewarded");
        // In the other order the close waits for the reward, and the total goes from 100 to 200.
        Assert.Equal(200, UserManager.Instance.GetCoin());

        // A video closed with no reward pays nothing, and the next video still waits for its close.
        play.Do("press UIManager/Ball OnClickEarnCoin");
        events.SendMessage("onRewardedVideoAdClosed");
        play.Do("press UIManager/Ball OnClickEarnCoin");
        events.SendMessage("onRewardedVideoAdRewarded");
        Assert.Equal(200, UserManager.Instance.GetCoin());
        events.SendMessage("onRewardedVideoAdClosed");
        Assert.Equal(300, UserManager.Instance.GetCoin());
    }
}
