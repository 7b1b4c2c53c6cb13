using System.Linq;
using UnityEngine;

/// <summary>
/// Per-scene singleton on the game menu that shows a card for each achievement which reached a new
/// stage in this game.
/// </summary>
public class EndGameUIScript : MonoBehaviour
{
    public static EndGameUIScript Instance;

    [SerializeField] private RectTransform m_AchievementPrefab;
    [SerializeField] private RectTransform m_AchievementsContainer;

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Must run before the Death entry saves: the file still holds the state before this game. A
    /// stage is opened when saved value &lt; StageValue &lt;= current value, the rule bonuses are
    /// paid by; the card shows the highest such stage.
    /// </summary>
    public void CheckOpenedAchievements()
    {
        StatisticModel startStatistic = StatisticController.Instance.GetStatisticFromFile;
        StatisticModel endStatistic = StatisticController.Instance.GetStatistic;
        AchievementsListModel achievements = GameCurrencyController.Instance.LoadAchievemets();

        foreach (AchievementModel achievement in achievements.AchievementsList)
        {
            int startValue = GameCurrencyController.Instance.GetValueFromStatitic(startStatistic, achievement.AchievementType);
            int endValue = GameCurrencyController.Instance.GetValueFromStatitic(endStatistic, achievement.AchievementType);
            AchievementStage openedStage = achievement.Stages.LastOrDefault(a => a.StageValue <= endValue && a.StageValue > startValue);

            if (openedStage != null)
            {
                RectTransform achievementObject = Instantiate(m_AchievementPrefab, m_AchievementsContainer);
                AchievementScript achievementScript = achievementObject.GetComponent<AchievementScript>();
                achievementScript.SetAchievementsUIValues(achievement);
                achievementScript.SetAchievementStage(openedStage, endValue);
            }
        }
    }
}
