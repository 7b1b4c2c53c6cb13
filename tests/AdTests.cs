/*
 * Tests of the end-of-game flow: the extra-life and double-coin rewarded ads, the statistics file
 * written on death, stage bonuses, name entry, restart and home, and the hourly and daily ad
 * rewards. Each test boots the game, drives it with scripted clicks, waits and jumps, and then
 * checks scores, coins, PlayerPrefs, the saved statistics and which containers can be found.
 * SaveStatistic writes the statistics file between two boots, so the game starts from the given
 * numbers. Random seeds are set before play so that jumps of a fixed strength land or fall the
 * same way on every run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameController;

public class AdTests : GameTest
{
    private string StatisticPath => Path.Combine(m_DataDir, "Statistic.json");
    private StatisticModel Saved => JsonUtility.FromJson<StatisticModel>(File.ReadAllText(StatisticPath));
    private static int Coins => GameCurrencyController.Instance.GetCurrency;

    /// <summary>
    /// The file is written between two boots, so the second boot starts from the given statistics
    /// rather than from what the first one left.
    /// </summary>
    private void SaveStatistic(StatisticModel _saved)
    {
        Game.Boot();
        File.WriteAllText(StatisticPath, JsonUtility.ToJson(_saved));
        Game.Boot();
    }

    private static Transform Cards => Field<RectTransform>(EndGameUIScript.Instance, "m_AchievementsContainer");

    /// <summary>
    /// Jumps at most 12 times while the game is in play. A run that has not fallen by then fails
    /// the lose assertion.
    /// </summary>
    private static void JumpUntilFall()
    {
        for (int i = 0; i < 12 && GameController.Instance.GetGameState == GameStates.play; i++)
        {
            Jump(0.65f);
        }
        Assert.Equal(GameStates.lose, GameController.Instance.GetGameState);
    }

    [Fact]
    public void ExtraLifeAdDropsTheCubeOverTheLastTowerOnce()
    {
        UnityEngine.Random.InitState(9);
        StartPlaying();
        JumpUntilFall();
        float score = ScoreManager.Instance.GetScore;
        // Takes the tower of the rightmost platform the player has landed on, which is the last
        // tower reached before the fall.
        Vector3 tower = EngineLoop.Roots.Select(go => go.GetComponentInChildren<PlatformScript>()).Where(p => p != null && p.IsPlayerLanded)
            .Select(p => p.transform.parent.position).OrderBy(p => p.x).Last();
        Run("click ExtraLifeAdContainer/ShowAd", "wait 0.6");
        Transform player = Find("Player").transform;
        // About 0.6 s after the ad, the cube is above that tower's x and higher than 15. The score
        // has risen by at most 1, and the game is back in play.
        Assert.Equal(tower.x, player.position.x, 3);
        Assert.True(player.position.y > 15);
        Assert.InRange(ScoreManager.Instance.GetScore - score, 0, 1);
        Assert.Equal(GameStates.play, GameController.Instance.GetGameState);

        Run("wait 1");
        // Once the drop settles, the camera is 8 units left of the player, and the player rests
        // 0.5 above the tower's position.
        Assert.Equal(player.position.x - 8, Find("Main Camera").transform.position.x, 3);
        Assert.Equal(tower + new Vector3(0, 0.5f), player.position);
        JumpUntilFall();
        // A second fall offers no extra life, so the offer is given once per run; the double-coins
        // offer appears instead.
        Assert.Null(Game.Find("ExtraLifeAdContainer"));
        Find("DoubleCoinsAdContainer");
    }

    [Theory]
    [InlineData("ShowAd", 2)]
    [InlineData("CloseAd", 1)]
    public void DoubleCoinsAdPaysTheRunCoinsTwiceOrCloses(string _button, int _times)
    {
        SaveStatistic(new StatisticModel { TotalScore = 490 });
        PlayAndFall();
        ScoreManager.Instance.GameCurreny = 6;
        // The first ShowAd is the extra-life offer. The 0.45 jump then ends the revived run and
        // brings up the double-coins offer.
        Run("click ShowAd", "wait 1.5");
        Jump(0.45f);
        Run("click DoubleCoinsAdContainer/" + _button);
        Find(_times == 1 ? "InputContainer" : "LoseContainer");
        Run("wait 0.6");
        // The result is 6 × _times + 50: ShowAd gives 62 and CloseAd gives 56. The extra 50 is the
        // same for both buttons.
        Assert.Equal(6 * _times + 50, Coins);
        Assert.Equal(0, Cards.Cast<Transform>().Count());
        Find("InputContainer");
    }

    [Fact]
    public void EndOfGameSavesStatisticsPaysStagesAndShowsOpenedAchievements()
    {
        SaveStatistic(new StatisticModel { DeathCount = 4, TotalScore = 490, BestScore = 20, PerfectJumpCombo = 2, TotalJumps = 7 });
        PlayAndFall();
        int score = (int)ScoreManager.Instance.GetScore;
        Run("click CloseAd");

        StatisticModel saved = Saved;
        // Traced: deaths go from 4 to 5, the total from 490 to 490 + score, and the best becomes
        // this run's score. The saved combo stays 2, and total jumps go from 7 to 8, so one jump
        // of the run was counted.
        Assert.Equal(new[] { 5, 490 + score, score, 2, 8 }, new[] { saved.DeathCount, saved.TotalScore, saved.BestScore, saved.PerfectJumpCombo, saved.TotalJumps });
        // The live combo is reset to 0 after the save, while the saved combo keeps the earlier 2.
        Assert.Equal(0, StatisticController.Instance.GetStatistic.PerfectJumpCombo);
        Assert.Equal(100, Coins);
        // The balance matches the value stored under the currency key, so the payout has been
        // saved by the end of the game.
        Assert.Equal(100, PlayerPrefs.GetInt(Constants.Currency_GameCurrency));
        Assert.Equal(new[] { "Games played", "Total score" }, Cards.Cast<Transform>().Select(c => Field<UnityEngine.UI.Text>(c.GetComponent<AchievementScript>(), "m_NameText").text));
        Find("InputContainer");
        Assert.Null(Game.Find("LoseContainer"));
    }

    [Fact]
    public void NameEntrySavesANameAndFlashesThePlaceholderWhenEmpty()
    {
        Game.Boot();
        PlayAndFall();
        Run("click CloseAd", "click Save", "wait 0.9");
        UnityEngine.UI.Graphic placeholder = Get<UnityEngine.UI.InputField>("PlayerNameInputField").placeholder;
        // Saving an empty name turns the placeholder red; 0.5 s later it is grey again, and no
        // name is stored.
        Assert.True(placeholder.color.r > 0.9f && placeholder.color.g < 0.2f);
        Run("wait 0.5");
        Assert.Equal(Color.grey, placeholder.color);
        Assert.Equal("", PlayerPrefs.GetString(Constants.Setting_PlayerName));

        Run("type PlayerNameInputField Ann", "click Save");
        Assert.Equal("Ann", PlayerPrefs.GetString(Constants.Setting_PlayerName));
        Find("LoseContainer");
        Assert.Null(Game.Find("InputContainer"));
    }

    [Fact]
    public void RestartPlaysAfreshAndHomeShowsTheNewBalance()
    {
        Game.Boot();
        PlayAndFall();
        ScoreManager.Instance.GameCurreny = 7;
        Run("click CloseAd", "click CloseInput");
        Find("LoseContainer");
        UnityEngine.Random.InitState(7);
        Run("click Restart", "wait 1.5");
        Assert.Equal(0, ScoreManager.Instance.GetScore);
        Assert.Equal(GameStates.play, GameController.Instance.GetGameState);
        Assert.False(GameController.Instance.ExtraLife);
        // Exactly one AudioManager root remains after the restart, so restarting does not
        // duplicate it.
        Assert.Single(EngineLoop.Roots, go => go.name == "AudioManager");

        Jump(0.45f);
        Run("click CloseAd", "click CloseInput", "click Home", "wait 0.1");
        // Home shows the 7 coins of the run just lost.
        Assert.Equal("7", TextOf("MainMenuContainer/CurrencyText"));
        foreach (string manager in new[] { "AudioManager", "StatisticController", "GameCurrencyController", "AdMobController" })
        {
            Assert.Single(EngineLoop.Roots, go => go.name == manager);
        }
    }

    [Fact]
    public void HourlyAdPaysOnceThenLocksAndDailyAdPaysWhenItsVideoEnds()
    {
        Game.Boot();
        Assert.Null(Game.Find("HourChallenge/MainContainer"));
        PlayAndFall();
        Run("click CloseAd", "click CloseInput", "click Home", "wait 0.1", "click ShowAdButton");
        // Nothing is paid on the click itself; the 300 arrives about 0.6 s later.
        Assert.Equal(0, Coins);
        Run("wait 0.6");
        Assert.Equal(300, Coins);
        // A timer reading 59:58 or 59:59 means a fresh one-hour lock has just started.
        Assert.Matches("^59:5[89]$", TextOf("HourChallenge/MainContainer/OffContainer/TimerText"));
        Assert.Null(Game.Find("HourChallenge/MainContainer/OnContainer"));

        Run("click OpenDailyListButton", "click GetWithAdButton");
        Assert.Equal(300, Coins);
        Run("wait 0.6");
        Assert.Equal(350, Coins);
        // The daily ad adds 50 to 300 only after its wait, and it moves the current day on to 2.
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));

        PlayAndFall();
        Run("click CloseAd", "click CloseInput", "click Home", "wait 0.1");
        // After another game and a trip home, the lock is still running and the On container stays
        // hidden.
        Assert.StartsWith("59:", TextOf("HourChallenge/MainContainer/OffContainer/TimerText"));
        Assert.Null(Game.Find("HourChallenge/MainContainer/OnContainer"));
    }

    [Theory]
    [InlineData(true, true, "ExtraLifeAdContainer")]
    [InlineData(false, true, "DoubleCoinsAdContainer")]
    [InlineData(false, false, "InputContainer")]
    public void TheOfferFollowsTheReadyAds(bool _lifeReady, bool _coinsReady, string _shown)
    {
        Game.Boot();
        Run("wait 0.1");
        if (!_lifeReady)
        {
            // Replacing the loaded ad with a new RewardedAd("") leaves that ad not ready, which
            // changes the offer this case expects.
            SceneKit.Set(AdMobController.Instance, "m_ExtraLifeRewardedAd", new GoogleMobileAds.Api.RewardedAd(""));
        }
        if (!_coinsReady)
        {
            SceneKit.Set(AdMobController.Instance, "m_DoubleCoinRewardedAd", new GoogleMobileAds.Api.RewardedAd(""));
        }
        PlayAndFall();
        Find(_shown);
        // A death is saved before the ad step only when no ad is offered.
        Assert.Equal(_shown == "InputContainer" ? 1 : 0, Saved.DeathCount);
        Run("click ShowAd", "wait 0.6");
        // A watched extra-life ad revives the player, so no death is saved; in the other cases the
        // death is saved.
        Assert.Equal(_shown == "ExtraLifeAdContainer" ? 0 : 1, Saved.DeathCount);
        Run("wait 30");
        // After 30 s both rewarded ads are ready again.
        Assert.True(AdMobController.Instance.IsExtraLifeVideoReady && AdMobController.Instance.IsDoubleCoinsVideoReady);
    }

    [Fact]
    public void StageBonusesPayOnlyStagesPassedSinceTheSave()
    {
        SaveStatistic(new StatisticModel { TotalScore = 500, BestScore = 90 });
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.Score, 1400);
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.BestScore, 650);
        GameCurrencyController.Instance.CalculateAchievementsBonusCurrency();
        // The stages are measured from the saved total of 500 and best of 90. Only stages passed
        // since that save are paid, 350 in all.
        Assert.Equal(50 + 100 + 200, Coins);
    }

    [Fact]
    public void AfterARelaunchAGameBelowTheSavedPerGameBestLeavesIt()
    {
        SaveStatistic(new StatisticModel { PerfectJumpPerGame = 2 });
        UnityEngine.Random.InitState(5);
        Run("click StartGame", "wait 1.5");
        Jump(0.6f);
        Jump(0.55f);
        Run("click CloseAd");
        StatisticModel saved = Saved;
        // Two seeded jumps give one perfect jump. The saved per-game best of 2 stays, and no
        // achievement card opens.
        Assert.Equal(new[] { 1, 2 }, new[] { saved.PerfectJumpTotal, saved.PerfectJumpPerGame });
        Assert.Empty(Cards.Cast<Transform>());
    }

    [Fact]
    public void PerGameBestsKeepTheLargerOfSavedAndThisGame()
    {
        SaveStatistic(new StatisticModel { PerfectJumpPerGame = 4, JumpOverTowerPerGame = 1, PerfectJumpCombo = 3 });
        StatisticModel current = StatisticController.Instance.GetStatistic;
        current.PerfectJumpPerGame = 2;
        current.JumpOverTowerPerGame = 3;
        current.PerfectJumpCombo = 5;
        StatisticController.Instance.PerfectJumpData(true);
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.Death, 1);

        StatisticModel saved = Saved;
        // Each saved value is the larger of the saved and live ones: 4 over 2, 3 over 1, and 5
        // over 3.
        Assert.Equal(new[] { 4, 3, 5 }, new[] { saved.PerfectJumpPerGame, saved.JumpOverTowerPerGame, saved.PerfectJumpCombo });
        // The death resets the live per-game values to 0, so the next perfect jump starts the
        // combo again at 1.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { current.PerfectJumpPerGame, current.JumpOverTowerPerGame, current.PerfectJumpCombo });
        StatisticController.Instance.PerfectJumpData(true);
        Assert.Equal(1, current.PerfectJumpCombo);
    }
}
