using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Scene 0, the menu: the kept managers, the main menu with its four panels, the preview cube and
/// the daily and hourly rewards.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Transform prefabs = PrefabHolder();
        BuildManagers();
        Obj("FirebaseController").AddComponent<FirebaseController>();
        Transform previewCube = Obj("Previewcube").AddComponent<PreviewCubeScript>().transform;

        RectTransform canvas = Ui("Canvas", null, 0, 0, 1080, 1920);
        RectTransform safeArea = Ui("SafeArea", canvas, 0, 0, 1080, 1920);
        Add<SetCanvasBounds>(safeArea.gameObject, "panel", safeArea);
        RectTransform menu = Ui("MainMenu", safeArea, 0, 0, 1080, 1920);
        MainMenuScript mainMenu = menu.gameObject.AddComponent<MainMenuScript>();

        RectTransform home = Ui("MainMenuContainer", menu, 0, 0, 1080, 1920);
        Text currency = Label("CurrencyText", home, "", 400, 880);
        Button("StartGame", home, mainMenu.StartGameClick, 0, -400);
        BuildDaily(home, prefabs, currency);
        BuildHour(home);

        RectTransform toggles = Ui("Toggles", menu, 0, -860, 1080, 200);
        ToggleGroup group = Add<ToggleGroup>(toggles.gameObject, "allowSwitchOff", true);
        Toggle settingsToggle = Toggle("SettignsToggle", toggles, group, on => mainMenu.SettingsButtonClick());
        Toggle achievementsToggle = Toggle("AchievementsToggle", toggles, group, on => mainMenu.AchievementsButtonClick());
        Toggle ratingToggle = Toggle("RatingToggle", toggles, group, on => mainMenu.RatingButtonClick());
        Toggle skinsToggle = Toggle("SkinsToggle", toggles, group, on => mainMenu.SkinsButtonClick());
        float x = -405;
        foreach (Toggle toggle in new[] { settingsToggle, achievementsToggle, ratingToggle, skinsToggle })
        {
            toggle.transform.localPosition = new Vector3(x, 0, 0);
            x += 270;
        }

        RectTransform settings = Panel("SettingsContainer", menu, mainMenu);
        RectTransform achievements = Panel("AchievemntsContainer", menu, mainMenu);
        RectTransform rating = Panel("RatingContainer", menu, mainMenu);
        RectTransform skins = Panel("SkinsContainer", menu, mainMenu);
        BuildSettings(settings);
        BuildAchievements(achievements, AchievementCard(prefabs));
        BuildRating(rating, prefabs);
        BuildSkins(skins);

        Fill(mainMenu, "m_MainMenuCanvasGroup", Group(menu), "m_ToggleGroup", group, "m_TogglesCanvasGroup", Group(toggles),
            "m_MainMenuContainer", home, "m_SettingsContainer", settings, "m_AchievemntsContainer", achievements,
            "m_RatingContainer", rating, "m_SkinsContainer", skins, "m_Previewcube", previewCube, "m_CurrencyText", currency,
            "m_SettignsToggle", settingsToggle, "m_AchievementsToggle", achievementsToggle, "m_RatingToggle", ratingToggle,
            "m_SkinsToggle", skinsToggle);
    }

    private static void BuildManagers()
    {
        GameObject audio = Obj("AudioManager");
        Add<AudioManager>(audio, "m_MainAudio", Obj("MainAudio", audio.transform).AddComponent<AudioSource>(),
            "m_EffectsAudio", Obj("EffectsAudio", audio.transform).AddComponent<AudioSource>(),
            "m_Background", Clip("Background"), "m_BonusScore", Clip("BonusScore"), "m_Fall", Clip("Fall"), "m_Jump", Clip("Jump"),
            "m_Landing", Clip("Landing"), "m_PerfectJump", Clip("PerfectJump"), "m_Restart", Clip("Restart"), "m_MenuTap", Clip("MenuTap"));
        Obj("StatisticController").AddComponent<StatisticController>();
        Obj("GameCurrencyController").AddComponent<GameCurrencyController>();
        Obj("WWWController").AddComponent<WWWController>();
        Obj("AdMobController").AddComponent<AdMobController>();
        Obj("AppsFlyerController").AddComponent<AppsFlyerController>();
        Obj("AppMetricaEventsManager").AddComponent<AppMetricaEventsManager>();
    }

    /// <summary>
    /// A hidden panel with a Back button; it fades in from transparent when shown.
    /// </summary>
    private static RectTransform Panel(string _name, Transform _parent, MainMenuScript _mainMenu)
    {
        RectTransform panel = Ui(_name, _parent, 0, 0, 1080, 1600, false);
        Group(panel, 0);
        Button("Back", panel, _mainMenu.BackButtonClick, -440, 720);
        return panel;
    }

    private static void BuildSettings(RectTransform _panel)
    {
        RectTransform colors = Ui("ColorToggles", _panel, 0, -300);
        ToggleGroup group = colors.gameObject.AddComponent<ToggleGroup>();
        SettingsMenuScript settings = _panel.gameObject.AddComponent<SettingsMenuScript>();
        Fill(settings, "m_PlayerName", Input("PlayerName", _panel, "Enter name"), "m_VFXSlider", Slider("VFXSlider", _panel),
            "m_MusicSlider", Slider("MusicSlider", _panel), "m_WhiteToggle", Toggle("WhiteToggle", colors, group, settings.ChangeColorMode),
            "m_BlackToggle", Toggle("BlackToggle", colors, group, null));
    }

    public static RectTransform AchievementCard(Transform _prefabs)
    {
        RectTransform card = Ui("AchievementCard", _prefabs, 0, 0, 1000, 200);
        Add<AchievementScript>(card.gameObject, "m_NameText", Label("NameText", card), "m_CurrencyBonusText", Label("CurrencyBonusText", card),
            "m_ProgressBarText", Label("ProgressBarText", card), "m_ProgressBar", Picture("ProgressBar", card), "m_Icon", Picture("Icon", card));
        return card;
    }

    private static void BuildAchievements(RectTransform _panel, RectTransform _card)
    {
        ScrollRect scroll = Scroll("AchievementsScrollView", _panel, "AchievementsContainer", false);
        Add<AchievementsMenuScript>(_panel.gameObject, "m_ScrollRect", scroll, "m_AchievementPrefab", _card, "m_AchievementsContainer", scroll.content);
    }

    private static void BuildRating(RectTransform _panel, Transform _prefabs)
    {
        RectTransform row = Ui("RecordItem", _prefabs, 0, 0, 1000, 100);
        Add<RecordItem>(row.gameObject, "m_PositionText", Label("PositionText", row), "m_NameText", Label("NameText", row), "m_ScoreText", Label("ScoreText", row));
        RatingMenuScript rating = _panel.gameObject.AddComponent<RatingMenuScript>();
        ToggleGroup tabs = Ui("RatingTabs", _panel, 0, 600).gameObject.AddComponent<ToggleGroup>();
        ScrollRect best = Scroll("BestRecords", _panel, "BestRecordsContainer", false);
        ScrollRect total = Scroll("TotalRecords", _panel, "TotalRecordsContainer", false);
        total.gameObject.SetActive(false);
        RectTransform positions = Ui("PositionTextContainer", _panel, 0, -700);
        Fill(rating, "m_SingleRatingButton", Toggle("SingleRatingButton", tabs.transform, tabs, on => { rating.RatingButtonClicks(); best.gameObject.SetActive(on); }, true),
            "m_TotalRatingButton", Toggle("TotalRatingButton", tabs.transform, tabs, on => { rating.RatingButtonClicks(); total.gameObject.SetActive(on); }),
            "m_RecordItemPrefab", row.gameObject, "m_BestRecordsContainer", best.content, "m_TotalRecordsContainer", total.content,
            "m_PositionTextContainer", positions, "m_SingleText", Label("SingleText", positions), "m_TotalText", Label("TotalText", positions));
    }

    /// <summary>
    /// The skins scroll view is the carousel: its pointer events reach ScrollRectController.
    /// </summary>
    private static void BuildSkins(RectTransform _panel)
    {
        ScrollRect scroll = Scroll("SkinsScrollView", _panel, "GridContainer", true);
        scroll.movementType = ScrollRect.MovementType.Clamped;
        scroll.gameObject.AddComponent<ScrollRectController>();
        scroll.content.gameObject.AddComponent<HorizontalLayoutGroup>();
        string[] types = { "COST", "COST", "COST", "RATE", "COST", "COST" };
        int[] costs = { 0, 100, 500, 0, 1000, 2000 };
        for (int i = 0; i < types.Length; i++)
        {
            RectTransform card = Ui("Skin_" + (i + 1), scroll.content, 0, 0, 300, 400);
            RectTransform buy = Ui("BuyContainer", card);
            Label("Text", Button("BuyButton", buy).transform, types[i]);
            RectTransform select = Ui("SelectContainer", card);
            RectTransform selectButton = Ui("SelectButtonContainer", select);
            Button("SelectButton", selectButton);
            RectTransform selected = Ui("SelectedTextContainer", select);
            Label("Text", selected, "Selected");
            Add<ScrollItemScript>(card.gameObject, "m_BuyContainer", buy, "m_SelectContainer", select, "m_SelectButtonContainer", selectButton,
                "m_SelectedTextContainer", selected, "m_SkinCode", card.name, "m_SkinCost", costs[i], "m_SkinType", System.Array.IndexOf(new[] { "COST", "AD", "RATE" }, types[i]));
        }
        Add<SkinsMenuScript>(_panel.gameObject, "m_CurrencyText", Label("CurrencyText", _panel, "", 400, 720), "m_GridContainer", scroll.content, "m_ScrollRect", scroll);
    }

    private static void BuildDaily(RectTransform _home, Transform _prefabs, Text _currency)
    {
        RectTransform item = Ui("DailyItem", _prefabs, 0, 0, 150, 200);
        RectTransform active = Ui("ActiveContainer", item);
        RectTransform disabled = Ui("DisabledContainer", item);
        Add<DailyItemSettings>(item.gameObject, "m_ActiveContainer", active, "m_DisabledContainer", disabled, "m_ActiveIcon", Picture("ActiveIcon", active),
            "m_CurrencyText", Label("CurrencyText", active), "m_DisabledCurrencyText", Label("DisabledCurrencyText", disabled),
            "m_EnabledIcon", Picture("EnabledIcon", active), "m_DisableIcon", Picture("DisableIcon", disabled),
            "m_DayText", Label("DayText", active), "m_DisabledDayText", Label("DisabledDayText", disabled));

        RectTransform daily = Ui("DailyChallenge", _home, -300, 500);
        RectTransform list = Ui("DailyChallengeContainer", daily, 300, -300, 1000, 800, false);
        RectTransform off = Ui("OffContainer", daily);
        Add<DailyChallengeScript>(daily.gameObject, "m_OnContainer", Ui("OnContainer", daily), "m_OffContainer", off,
            "m_DailyChallengeContainer", list, "m_ListGridContainer", Ui("ListGridContainer", list),
            "m_OpenDailyListButton", Button("OpenDailyListButton", daily), "m_GetWithAdButton", Button("GetWithAdButton", list),
            "m_GetButton", Button("GetButton", list), "m_TimerText", Label("TimerText", off), "m_CurrencyText", _currency,
            "m_DailyItemPrefab", item.gameObject, "m_GetGlow", Picture("GetGlow", list), "m_GetAdGlow", Picture("GetAdGlow", list));
    }

    private static void BuildHour(RectTransform _home)
    {
        RectTransform hour = Ui("HourChallenge", _home, 300, 500);
        RectTransform main = Ui("MainContainer", hour);
        RectTransform on = Ui("OnContainer", main);
        RectTransform off = Ui("OffContainer", main);
        Add<HourChallengeScript>(hour.gameObject, "m_MainContainer", main, "m_OnContainer", on, "m_OffContainer", off,
            "m_ShowAdButton", Button("ShowAdButton", on), "m_TimerText", Label("TimerText", off));
    }
}
