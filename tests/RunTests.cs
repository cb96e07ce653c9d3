/*
 * Drives whole runs through Play: the three-second countdown, the tunnel moving towards the ball,
 * scoring, coins, crashes into the nearest hurdle, the continue and result popups, and the tunnel
 * speed. Each test builds its own Play, whose fixed seed keeps hurdle and coin rolls repeatable,
 * and advances time with wait commands, mostly in 0.02 s steps. Checks read state through scene
 * paths, UserManager, SoundManager, PlayerPrefs, the data folder and the text the game prints.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void Run_counts_down_then_the_tunnel_moves_hurdles_score_and_the_tilt_steers()
    {
        using var play = new Play();
        play.Start();
        // A 0.5 s wait after pressing Play lands in the first countdown second, so the count shows
        // 3 and the banner is already hidden.
        play.Do("press UIManager OnClickPlay", "wait 0.5");
        Assert.Contains("banner hidden", play.Printed);
        Assert.Equal("3", Play.Label("UIManager/InGame/Count"));
        play.Do("wait 1");
        Assert.Equal("2", Play.Label("UIManager/InGame/Count"));
        play.Do("wait 1");
        Assert.Equal("1", Play.Label("UIManager/InGame/Count"));
        Assert.True(SoundManager.Instance.BGM.isPlaying);

        // 0.5 + 1 + 1 + 0.6 = 3.1 s passes the countdown: the InGame panel closes, dust appears
        // and the ball is no longer kinematic, so physics moves it.
        play.Do("wait 0.6");
        Assert.False(Play.Active("UIManager/InGame"));
        Assert.True(Play.Active("Stage(Clone)/Dust"));
        Assert.False(Play.Find<Rigidbody>("Stage(Clone)/Sphere").isKinematic);

        play.RunUntilScore(1);
        Assert.Equal("1", Play.Find<TextMesh>("Stage(Clone)/Score").text);
        Assert.True(SoundManager.Instance.Pyramid.isPlaying);

        // Gravity comes out as (25, -10, 500), which matches 50 times the x and y tilt with a
        // fixed pull of 500 on z.
        play.Do("tilt 0.5 -0.2", "wait 0.02");
        Assert.Equal(25f, Physics.gravity.x, 3);
        Assert.Equal(-10f, Physics.gravity.y, 3);
        Assert.Equal(500f, Physics.gravity.z, 3);
    }

    [Fact]
    public void Coins_add_one_or_ten_once_each_and_the_run_keeps_them()
    {
        // With seed 21 the hurdles present after the countdown include both a Coin and a Coin10;
        // First throws if either tag is missing.
        using var play = new Play(21);
        play.Start();
        play.Run();
        var coins = Object.FindObjectsOfType<SphereCollider>();
        var coin = coins.First(c => c.gameObject.tag == "Coin");
        var coin10 = coins.First(c => c.gameObject.tag == "Coin10");

        play.Do("touch " + Play.PathOf(coin.transform));
        Assert.Equal(1, UserManager.Instance.TempCoin);
        Assert.Equal("Coin_get", coin.GetComponent<Animator>().state);
        Assert.True(SoundManager.Instance.Coin.isPlaying);
        // Touching the same coin again adds nothing, so each coin counts once.
        play.Do("touch " + Play.PathOf(coin.transform));
        Assert.Equal(1, UserManager.Instance.TempCoin);
        play.Do("touch " + Play.PathOf(coin10.transform));
        // A Coin10 adds ten: 1 + 10 = 11.
        Assert.Equal(11, UserManager.Instance.TempCoin);

        play.RunUntilScore(1);
        play.Crash();
        // The crash makes the run's 11 coins the best coin count, while the best no-coin score
        // stays 0 after this run with coins.
        Assert.Equal(11, UserManager.Instance.GetBestCoin());
        Assert.Equal(0, UserManager.Instance.GetBestNoCoinScore());
        Assert.Equal("11", Play.Label("UIManager/Result/CoinLabel"));
        play.Do("press UIManager OnClickHome");
        Assert.Equal("11", Play.Label("UIManager/Main/CoinLabel"));
        // Going home adds the run's coins to the stored sum that the main screen shows.
        Assert.Equal(11, UserManager.Instance.GetCoinSum());
    }

    [Fact]
    public void Crash_below_ten_points_stops_the_tunnel_and_shows_the_result()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        play.RunUntilScore(1);
        play.Crash();
        Assert.True(Play.Active("UIManager/Result"));
        // A crash at score 1, below ten, goes straight to the result with no continue offer.
        Assert.False(Play.Active("UIManager/Continue"));
        Assert.False(Play.Active("Stage(Clone)/Sphere"));
        Assert.True(Play.Active("Stage(Clone)/DeadEffect(Clone)"));
        Assert.Contains("vibrate", play.Printed);

        // Oxtagon0's z is read after the crash and again 0.5 s later; equal values show that the
        // tunnel has stopped.
        var segment = GameObject.Find("Stage(Clone)/Oxtagon0").transform;
        float z = segment.position.z;
        play.Do("wait 0.5");
        Assert.Equal(z, segment.position.z);
    }

    [Fact]
    public void Crash_at_ten_offers_a_continue_by_video_whose_first_hurdle_does_not_score_then_the_result()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        // Reaching 10 points makes the crash offer a continue instead of the result.
        play.RunUntilScore(10);
        play.Crash();
        Assert.True(Play.Active("UIManager/Continue"));
        Assert.False(Play.Active("UIManager/Result"));

        // Continuing brings the ball back, removes the death effect and restarts the countdown at
        // 3.
        play.Do("press UIManager OnClickContinue", "wait 0.1");
        Assert.False(Play.Active("UIManager/Continue"));
        Assert.True(Play.Active("Stage(Clone)/Sphere"));
        Assert.False(Play.Active("Stage(Clone)/DeadEffect(Clone)"));
        Assert.Equal("3", Play.Label("UIManager/InGame/Count"));

        play.Do("wait 3");
        int score = Play.Score;
        // The loop waits while IsContinue is set and the score must be unchanged when it clears,
        // so the first hurdle passed after continuing gives no point.
        for (int i = 0; UserManager.Instance.IsContinue; i++)
        {
            Assert.True(i < 1000);
            play.Do("wait 0.02");
        }
        Assert.Equal(score, Play.Score);
        play.RunUntilScore(score + 1);

        // A second crash, with the score above ten, gets no further continue and shows the result.
        play.Crash();
        Assert.True(Play.Active("UIManager/Result"));
        Assert.False(Play.Active("UIManager/Continue"));
    }

    [Fact]
    public void Game_over_saves_the_best_reports_it_records_the_run_and_shows_an_interstitial_every_third()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        play.RunUntilScore(2);
        play.Crash();
        Assert.Equal("2", Play.Label("UIManager/Result/ScoreLabel"));
        Assert.Equal("2", Play.Label("UIManager/Result/BestLabel"));
        // The leaderboard file in the test's own data folder holds the score after a tab.
        Assert.Contains("\t2", File.ReadAllText(Path.Combine(play.Data, "leaderboard.tsv")));
        Assert.Equal(1, UserManager.Instance.GetGameCount());
        Assert.Single(Regex.Matches(play.Printed, "interstitial shown"));

        // Three retries that crash at once bring the game count to 4, and only one more
        // interstitial appears, so they come at games 1 and 4.
        for (int i = 0; i < 3; i++)
        {
            play.Do("press UIManager OnClickRetry", "wait 3.1");
            play.Crash();
        }
        Assert.Equal(2, Regex.Matches(play.Printed, "interstitial shown").Count);

        // After a new start a lower score keeps the best.
        play.Start();
        // Starting again keeps the stored count of 4 games.
        Assert.Equal(4, UserManager.Instance.GetGameCount());
        play.Run();
        play.RunUntilScore(1);
        play.Crash();
        // A score of 1 does not replace the stored best of 2.
        Assert.Equal(2, PlayerPrefs.GetInt("BestRecord"));
    }

    [Fact]
    public void Retry_starts_a_new_run_and_home_shows_the_main_screen_with_the_new_best()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        play.RunUntilScore(1);
        play.Crash();

        play.Do("press UIManager OnClickRetry");
        Assert.False(Play.Active("UIManager/Result"));
        Assert.True(Play.Active("UIManager/InGame"));
        // Retry resets the score and reopens the countdown panel at once.
        Assert.Equal(0, Play.Score);
        play.Do("wait 3.1");
        play.RunUntilScore(3);
        play.Crash();

        play.Do("press UIManager OnClickHome", "wait 0.1");
        Assert.True(Play.Active("UIManager/Main") && Play.Active("UIManager/Ball") && Play.Active("Intro(Clone)"));
        // Going home removes the stage and shows the intro tunnel, and both best labels show 3
        // from the retried run.
        Assert.False(Play.Active("Stage(Clone)"));
        Assert.Equal("3", Play.Label("UIManager/Main/BestLabel"));
        Assert.Equal("3", Play.Label("UIManager/Ball/Score/ScoreLabel"));
    }

    [Fact]
    public void Hurdles_come_from_the_first_four_below_five_points_and_from_all_later()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        var seen = new System.Collections.Generic.HashSet<Coin>();
        var low = new System.Collections.Generic.List<int>();
        var high = new System.Collections.Generic.List<int>();
        while (Play.Score < 25)
        {
            foreach (var hurdle in Object.FindObjectsOfType<Coin>().Where(seen.Add))
                (Play.Score < 5 ? low : high).Add(hurdle.name[6] - '0');
            play.RunUntilScore(Play.Score + 1);
        }
        // Below five points only hurdles 0 to 3 appear; later at least one with a higher index
        // does.
        Assert.All(low, i => Assert.InRange(i, 0, 3));
        Assert.Contains(high, i => i > 3);
    }

    /// <summary>
    /// Picks the segment with the highest z and returns how far it moved towards the ball in one
    /// 0.02 s wait, the tunnel's speed per step.
    /// </summary>
    static float Step(Play play)
    {
        var segment = Object.FindObjectsOfType<Octagon>().OrderByDescending(o => o.transform.position.z).First().transform;
        float z = segment.position.z;
        play.Do("wait 0.02");
        return z - segment.position.z;
    }

    [Fact]
    public void Tunnel_speeds_up_fast_then_slowly_and_not_while_a_popup_is_up()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        // Right after the countdown two consecutive steps differ by about 0.0027, so the speed
        // rises fast at first.
        Assert.InRange(Step(play) - Step(play), -0.0028f, -0.0026f);
        play.Do("wait 3");
        float speed = Step(play);
        Assert.True(speed > 0.3f);
        // Three seconds later the step is above 0.3 and grows by only 0.00005 to 0.00015 per step.
        Assert.InRange(speed - Step(play), -0.00015f, -0.00005f);

        UIManager.Instance.OpenContinuePopup();
        // With the continue popup open, consecutive steps stay within 0.00002 of each other, so
        // the speed stops growing.
        Assert.InRange(Step(play) - Step(play), -0.00002f, 0.00002f);
    }

    [Fact]
    public void A_passed_segment_goes_24_beyond_the_last_one_with_a_new_hurdle()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        var segment = GameObject.Find("Stage(Clone)/Oxtagon0").transform;
        var last = GameObject.Find("Stage(Clone)/Oxtagon3").transform;
        var hurdle = segment.Find("HurdleOxtagon").GetComponentsInChildren<Coin>().Single();
        // Waits until the segment's z goes up instead of down, which marks its move beyond the
        // last segment; frameCount caps the wait.
        for (float z = segment.position.z; segment.position.z <= z; play.Do("wait 0.02"))
        {
            Assert.True(Time.frameCount < 2000);
            z = segment.position.z;
        }
        // The moved segment lies 24 to 25 beyond Oxtagon3, its old hurdle is destroyed (Unity's ==
        // null on destroyed objects) and one new hurdle is in place.
        Assert.InRange(segment.position.z - last.position.z, 24, 25);
        Assert.True(hurdle == null);
        Assert.Single(segment.Find("HurdleOxtagon").GetComponentsInChildren<Coin>());
    }

    [Fact]
    public void Coin_roll_gives_a_ten_coin_a_coin_or_nothing()
    {
        using var play = new Play();
        play.Start();
        var coin = GameManager.Instance.Stage.transform.Find("Oxtagon0").GetComponent<Octagon>().Hurdles[0].GetComponent<Coin>();
        // Finds a seed whose first three Range(0, 1000) draws are below 5, from 5 to 49, and 50 or
        // more, so that SetCoin, drawing in this order, makes slot 0 a ten coin and slot 1 a coin,
        // and hides slot 2.
        int seed = Enumerable.Range(0, 1000000).First(s =>
        {
            UnityEngine.Random.InitState(s);
            int a = UnityEngine.Random.Range(0, 1000), b = UnityEngine.Random.Range(0, 1000), c = UnityEngine.Random.Range(0, 1000);
            return a < 5 && b >= 5 && b < 50 && c >= 50;
        });
        UnityEngine.Random.InitState(seed);
        coin.SetCoin();

        // A ten coin gets the Coin10 tag, radius 0.7 and the Coin10 sprite, while a plain coin
        // gets the Coin tag, radius 0.5 and Coin1.
        Assert.Equal("Coin10", coin.Coins[0].tag);
        Assert.Equal(0.7f, coin.Coins[0].GetComponent<SphereCollider>().radius);
        Assert.Same(coin.Coin10, coin.Coins[0].transform.Find("Coin_img").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal("Coin", coin.Coins[1].tag);
        Assert.Equal(0.5f, coin.Coins[1].GetComponent<SphereCollider>().radius);
        Assert.Same(coin.Coin1, coin.Coins[1].transform.Find("Coin_img").GetComponent<SpriteRenderer>().sprite);
        Assert.True(coin.Coins[0].activeSelf && coin.Coins[1].activeSelf);
        Assert.False(coin.Coins[2].activeSelf);
    }
}
