using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameDataTests : GameTest
{
    private static void AssertTowerColor(Color _expected)
    {
        TowerScript tower = UnityEngine.Object.FindObjectOfType<TowerScript>();
        Color color = Child(tower, "Platform").GetComponent<Renderer>().materials[1].color;
        Assert.True(Math.Abs(color.r - _expected.r) + Math.Abs(color.g - _expected.g) + Math.Abs(color.b - _expected.b) < 0.03f, color.ToString());
    }

    [Fact]
    public void TowersTakeTheLevelColourOfTheChosenSet()
    {
        StartPlaying();
        Run("wait 2");
        AssertTowerColor(new Color(0.95f, 0.55f, 0.3f));
        ScoreManager.Instance.AddScore(1000);
        Run("wait 3.5");
        Assert.Equal(4, LevelController.Instance.GetCurrentLevel);
        AssertTowerColor(new Color(0.3f, 0.7f, 0.95f));

        PlayerPrefs.SetInt(Constants.Setting_ColorMode, 0);
        StartPlaying();
        Run("wait 3.5");
        AssertTowerColor(new Color(0.35f, 0.2f, 0.1f));
    }

    [Fact]
    public void EndOfGameShowsOnlyTheAchievementsThatReachedANewStage()
    {
        Game.Boot();
        PlayAndFall();
        Run("click CloseAd", "click CloseInput");
        Assert.Empty(Find("LoseContainer/AchievementsContainer").GetComponentsInChildren<AchievementScript>());

        File.WriteAllText(Path.Combine(m_DataDir, "Statistic.json"), JsonUtility.ToJson(new StatisticModel { TotalScore = 490, DeathCount = 1 }));
        Game.Boot();
        PlayAndFall();
        Run("click CloseAd", "click CloseInput");
        AchievementScript[] cards = Find("LoseContainer/AchievementsContainer").GetComponentsInChildren<AchievementScript>();
        Assert.Equal(new[] { AchievementsMenuScript.AchievementTypes.TotalScore }, cards.Select(c => c.GetAchievementType));
        Assert.Equal("+50", Field<Text>(cards[0], "m_CurrencyBonusText").text);
    }

    [Fact]
    public void DailyDayAfterTheLastIsDayOneAgain()
    {
        Game.Boot();
        PlayerPrefs.SetInt(Constants.DailyChallenge_CurrentDay, 7);
        Game.Boot();
        Run("click OpenDailyListButton", "click GetButton");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));

        PlayerPrefs.SetString(Constants.Challenge_DailyChallenge, DateTime.Now.AddDays(-1).ToString());
        Game.Boot();
        Run("click OpenDailyListButton", "click GetButton");
        Assert.Equal(50, GameCurrencyController.Instance.GetCurrency);
        Assert.Equal(2, PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));
    }
}
