using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    private static void Boot(Action _save)
    {
        Game.Boot();
        _save();
        Game.Boot();
    }

    [Fact]
    public void TogglesSwapPanelsWithAnimationAndReturnHome()
    {
        Game.Boot();
        string[] panels = { "SettingsContainer", "AchievemntsContainer", "RatingContainer", "SkinsContainer" };
        string[] toggles = { "SettignsToggle", "AchievementsToggle", "RatingToggle", "SkinsToggle" };
        for (int i = 0; i < 4; i++)
        {
            Vector3 from = Find(toggles[i]).transform.position;
            Run("click " + toggles[i], "wait 0.05");
            Assert.InRange(Find("MainMenuContainer").transform.localScale.x, 0.1f, 0.9f);
            Assert.False(Get<CanvasGroup>("Toggles").blocksRaycasts);
            Assert.EndsWith("takes no click\n", Game.Run("click " + toggles[(i + 1) % 4]));
            Run("wait 0.2");
            Transform panel = Find(panels[i]).transform;
            Assert.InRange(panel.localScale.x, 0.1f, 0.9f);
            Assert.InRange(panel.position.x, Math.Min(from.x, 0) + 1, Math.Max(from.x, 0) - 1);
            Run("wait 0.3");
            Assert.Null(Game.Find("MainMenuContainer"));
            Assert.Equal(Vector3.one, panel.localScale);
            Assert.Equal(Vector3.zero, panel.position);
            Assert.True(Get<CanvasGroup>("Toggles").blocksRaycasts);
            GameCurrencyController.Instance.AddCurrency = 10;
            Run(i % 2 == 0 ? "click " + toggles[i] : "click " + panels[i] + "/Back", "wait 0.5");
            Assert.Null(Game.Find(panels[i]));
            Assert.Equal((10 * i + 10).ToString(), TextOf("MainMenuContainer/CurrencyText"));
            Assert.All(toggles, t => Assert.False(Get<Toggle>(t).isOn));
        }
    }

    [Fact]
    public void SettingsShowSaveAndApplyNameVolumesAndColourMode()
    {
        Boot(() =>
        {
            PlayerPrefs.SetString(Constants.Setting_PlayerName, "Ann");
            PlayerPrefs.SetFloat(Constants.Setting_VFXSound, 0.5f);
            PlayerPrefs.SetInt(Constants.Setting_ColorMode, 0);
        });
        Run("click SettignsToggle", "wait 0.5");
        Assert.Equal("Ann", Get<InputField>("PlayerName").text);
        Assert.Equal(0.5f, Get<Slider>("VFXSlider").value);
        Assert.Equal(1f, Get<Slider>("MusicSlider").value);
        Assert.True(Get<Toggle>("BlackToggle").isOn);

        Run("slide VFXSlider 0.3");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(Constants.Setting_VFXSound));
        Assert.Equal(1f, PlayerPrefs.GetFloat(Constants.Setting_MusicSound, -1));
        Run("slide MusicSlider 0.6", "wait 0.02");
        Assert.Equal(0.3f, Get<AudioSource>("EffectsAudio").volume);
        Assert.Equal(0.6f, Get<AudioSource>("MainAudio").volume);

        Run("click WhiteToggle");
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.Setting_ColorMode));
        Run("click BlackToggle");
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.Setting_ColorMode));

        Run("type PlayerName Bob");
        Assert.Equal("Ann", PlayerPrefs.GetString(Constants.Setting_PlayerName));
        Run("click Back", "wait 0.5");
        Assert.Equal("Bob", PlayerPrefs.GetString(Constants.Setting_PlayerName));
    }

    [Fact]
    public void AchievementsShowTheStageTheSavedStatisticsReach()
    {
        Boot(() => File.WriteAllText(Path.Combine(m_DataDir, "Statistic.json"), "{\"DeathCount\":30,\"BestScore\":1500}"));
        Run("click AchievementsToggle", "wait 0.5");
        AchievementScript[] cards = Find("AchievementsContainer").GetComponentsInChildren<AchievementScript>();
        Assert.Equal(6, cards.Length);
        Func<int, string, string> text = (card, field) => Field<Text>(cards[card], field).text;
        Assert.Equal(new[] { "Games played", "30/50", "+100" }, new[] { text(0, "m_NameText"), text(0, "m_ProgressBarText"), text(0, "m_CurrencyBonusText") });
        Assert.Equal(0.6f, Field<Image>(cards[0], "m_ProgressBar").fillAmount, 3);
        Assert.Equal(new[] { "1500", "" }, new[] { text(2, "m_ProgressBarText"), text(2, "m_CurrencyBonusText") });
        Assert.Equal(1.5f, Field<Image>(cards[2], "m_ProgressBar").fillAmount, 3);
        Assert.Equal("0/500", text(1, "m_ProgressBarText"));

        RectTransform list = (RectTransform)Find("AchievementsContainer").transform;
        Vector2 top = list.anchoredPosition;
        list.anchoredPosition = top + new Vector2(0, 300);
        Run("click AchievementsToggle", "wait 0.5");
        Assert.Equal(top, list.anchoredPosition);
    }

    [Fact]
    public void StageIsTheLastOneTheValueReaches()
    {
        Game.Boot();
        Run("click AchievementsToggle", "wait 0.5");
        AchievementsMenuScript menu = Get<AchievementsMenuScript>("AchievemntsContainer");
        MethodInfo find = typeof(AchievementsMenuScript).GetMethod("GetStageByValue", BindingFlags.Instance | BindingFlags.NonPublic);
        List<AchievementStage> stages = new[] { 10, 50, 100 }.Select(v => new AchievementStage { StageValue = v }).ToList();
        Assert.Null(find.Invoke(menu, new object[] { stages, 5 }));
        Assert.Same(stages[1], find.Invoke(menu, new object[] { stages, 60 }));
        Assert.Same(stages[2], find.Invoke(menu, new object[] { stages, 200 }));
    }

    [Fact]
    public void SkinsAreBoughtSelectedAndWorn()
    {
        Boot(() => PlayerPrefs.SetInt(Constants.Currency_GameCurrency, 600));
        Run("click SkinsToggle", "wait 0.5", "click Skin_3/BuyButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_3"));
        Assert.Equal(100, GameCurrencyController.Instance.GetCurrency);
        Assert.Equal("100", TextOf("SkinsContainer/CurrencyText"));
        Assert.NotNull(Game.Find("Skin_3/SelectButton"));

        Run("click Skin_3/SelectButton");
        Assert.Equal("Skin_3", PlayerPrefs.GetString(Constants.Skin_SelectedCubeSkin));
        Assert.NotNull(Game.Find("Skin_1/SelectButton"));
        Assert.NotNull(Game.Find("Skin_3/SelectedTextContainer"));
        Assert.Null(Game.Find("Skin_1/SelectedTextContainer"));

        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Run("click Skin_4/BuyButton");
        Console.SetOut(output);
        Assert.Contains("Open URL: market://details?id=", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_4"));
        Assert.NotNull(Game.Find("Skin_4/SelectButton"));

        Run("click SkinsToggle", "wait 0.5");
        Assert.NotNull(Game.Find("Previewcube/Skin_3(Clone)"));
        Assert.Null(Game.Find("Previewcube/Skin_1(Clone)"));
        Run("click StartGame", "wait 0.5");
        Assert.NotNull(Game.Find("Player/Skin_3(Clone)"));
    }

    [Theory]
    [InlineData(99, false)]
    [InlineData(100, true)]
    public void SkinIsBoughtOnlyWithEnoughCoins(int _coins, bool _bought)
    {
        Boot(() => PlayerPrefs.SetInt(Constants.Currency_GameCurrency, _coins));
        Run("click SkinsToggle", "wait 0.5", "click Skin_2/BuyButton");
        Assert.Equal(_bought ? 1 : 0, PlayerPrefs.GetInt("Skin_2"));
        Assert.Equal(_bought ? 0 : _coins, PlayerPrefs.GetInt(Constants.Currency_GameCurrency));
        Assert.Equal(_bought, Game.Find("Skin_2/BuyButton") == null);
    }

    [Fact]
    public void CarouselReportsTheNearestItemHalfASecondAfterRelease()
    {
        Game.Boot();
        Run("click SkinsToggle", "wait 0.5");
        List<ScrollItemScript> reports = new List<ScrollItemScript>();
        Get<ScrollRectController>("SkinsScrollView").Action_CurrentItemChanged += reports.Add;
        Run("drag SkinsScrollView -700", "wait 0.3", "drag SkinsScrollView -300", "wait 0.4");
        Assert.Empty(reports);
        Run("wait 0.2");
        Assert.Equal(new[] { "Skin_4" }, reports.Select(r => r.name));
        Assert.Same(Find("Skin_4").transform, Get<ScrollRectController>("SkinsScrollView").GetCurrentItem);
    }

    [Fact]
    public void DailyRewardPaysTheDayThenLocksForADay()
    {
        Boot(() => PlayerPrefs.SetInt(Constants.DailyChallenge_CurrentDay, 3));
        Run("click OpenDailyListButton");
        DailyItemSettings[] days = Find("ListGridContainer").GetComponentsInChildren<DailyItemSettings>();
        Assert.Equal(new[] { "Day 1", "Next day", "Day 4" }, new[] { 0, 2, 3 }.Select(d => Field<Text>(days[d], "m_DayText").text));
        Assert.True(Field<RectTransform>(days[1], "m_ActiveContainer").gameObject.activeSelf && !Field<Image>(days[1], "m_ActiveIcon").gameObject.activeSelf);
        Assert.True(Field<Image>(days[2], "m_ActiveIcon").gameObject.activeSelf);
        Assert.True(Field<RectTransform>(days[3], "m_DisabledContainer").gameObject.activeSelf && !Field<RectTransform>(days[3], "m_ActiveContainer").gameObject.activeSelf);

        Run("click GetButton", "wait 1");
        Assert.Equal(150, PlayerPrefs.GetInt(Constants.Currency_GameCurrency));
        Assert.Equal(4, PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));
        Assert.StartsWith("23:59:5", TextOf("DailyChallenge/OffContainer/TimerText"));
        Run("click OpenDailyListButton");
        Assert.Equal("GetButton takes no click\n", Game.Run("click GetButton"));
        Assert.Equal("150", TextOf("MainMenuContainer/CurrencyText"));

        Boot(() =>
        {
            PlayerPrefs.SetInt(Constants.DailyChallenge_CurrentDay, 7);
            PlayerPrefs.SetString(Constants.Challenge_DailyChallenge, DateTime.Now.AddDays(-1).ToString());
        });
        Run("click OpenDailyListButton", "click GetButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Skin_5"));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.DailyChallenge_CurrentDay));
        Assert.Equal(150, GameCurrencyController.Instance.GetCurrency);
    }

    [Fact]
    public void CountdownShowsHoursMinutesSecondsToTheNextClaim()
    {
        Boot(() => PlayerPrefs.SetString(Constants.Challenge_DailyChallenge, DateTime.Now.AddSeconds(3723.5).ToString()));
        Assert.StartsWith("01:02:0", TextOf("DailyChallenge/OffContainer/TimerText"));
        Assert.NotNull(Game.Find("DailyChallenge/OffContainer"));
        Run("click OpenDailyListButton");
        Assert.False(Get<Button>("GetButton").interactable);
    }
}
