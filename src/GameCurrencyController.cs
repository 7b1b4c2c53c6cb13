/*
 * Keeps the player's currency balance in memory, loading it from PlayerPrefs once in Awake and
 * writing it back on every change. Changes go through two write-only properties: assigning to
 * AddCurrency adds and assigning to TakeCost subtracts. CalculateAchievementsBonusCurrency
 * compares the statistics saved on file with the in-memory statistics and pays the bonus of each
 * achievement stage whose threshold was crossed between them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static AchievementsMenuScript;

public class GameCurrencyController : MonoBehaviour
{
    public static GameCurrencyController Instance;

    private int m_Currency;

    public int GetCurrency
    {
        get { return m_Currency; }
    }

    /// <summary>
    /// Assigning adds to the balance rather than replacing it, and each assignment saves at once.
    /// </summary>
    public int AddCurrency
    {
        set
        {
            m_Currency += value;
            SaveCurrency();
        }
    }
    public int TakeCost
    {
        set
        {
            m_Currency -= value;
            SaveCurrency();
        }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
        m_Currency = PlayerPrefs.GetInt(Constants.Currency_GameCurrency, 0);
    }
    void Start()
    {
    }

    private void SaveCurrency()
    {
        PlayerPrefs.SetInt(Constants.Currency_GameCurrency, m_Currency);
    }

    public void CalculateAchievementsBonusCurrency()
    {
        // The file copy is the state before this game and the in-memory model is the state after
        // it, so this only finds new stages before the statistics are saved.
        StatisticModel startStatistic = StatisticController.Instance.GetStatisticFromFile;
        StatisticModel endStatistic = StatisticController.Instance.GetStatistic;
        AchievementsListModel achievements = LoadAchievemets();

        foreach (AchievementModel achievement in achievements.AchievementsList)
        {
            int startValue = GetValueFromStatitic(startStatistic, achievement.AchievementType);
            int endValue = GetValueFromStatitic(endStatistic, achievement.AchievementType);
            if (startValue < endValue)
            {
                // A stage opens when its threshold lies above the start value and at or below the
                // end value; with stages 10, 50 and 100, going from 8 to 60 pays the bonuses of 10
                // and 50 but not 100, and a start of 10 does not pay 10 again.
                List<AchievementStage> openedStages = achievement.Stages.Where(a => a.StageValue <= endValue && a.StageValue > startValue).ToList();
                if (openedStages != null && openedStages.Count > 0)
                {
                    foreach (AchievementStage stage in openedStages)
                    {
                        // Each opened stage is added and saved on its own, so several stages mean
                        // several PlayerPrefs writes.
                        AddCurrency = stage.BonusValue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads and parses the achievements JSON from Resources on every call.
    /// </summary>
    public AchievementsListModel LoadAchievemets()
    {
        string Json = Resources.Load<TextAsset>(Constants.Resourses_AchievementsPath).text;
        return JsonUtility.FromJson<AchievementsListModel>(Json);
    }

    public int GetValueFromStatitic(StatisticModel _model, AchievementTypes _type)
    {
        switch (_type)
        {
            case AchievementTypes.GamesPlayed:
                return _model.DeathCount;
            case AchievementTypes.TotalScore:
                return _model.TotalScore;
            case AchievementTypes.BestScore:
                return _model.BestScore;
            case AchievementTypes.PerfectJumpPerGame:
                return _model.PerfectJumpPerGame;
            case AchievementTypes.PerfectJumpsTotal:
                return _model.PerfectJumpTotal;
            case AchievementTypes.PerfectJumpsCombo:
                return _model.PerfectJumpCombo;
            default:
                return 0;
        }
    }
}
