/*
 * Builds the achievements list. Achievement definitions are read from a JSON text asset in
 * Resources, and each one gets an instantiated prefab row showing its data and the highest stage
 * that the player's current statistic has reached. Start does the loading and row creation once.
 * Enabling the object turns scroll inertia on. Disabling turns inertia off and moves the list
 * container back to where it sat at Start, so the list reopens at its starting scroll position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchievementsMenuScript : MonoBehaviour 
{
    public enum AchievementTypes
    {
        GamesPlayed,
        TotalScore,
        BestScore,
        PerfectJumpPerGame,
        PerfectJumpsTotal,
        PerfectJumpsCombo,
    }

    [SerializeField] private ScrollRect m_ScrollRect;
    [SerializeField] private RectTransform m_AchievementPrefab;
    [SerializeField] private RectTransform m_AchievementsContainer;

    AchievementsListModel m_AchievementsModel;
    Vector3 m_DefaultPosition;

	// Use this for initialization
	void Start () 
    {
        // Captured before any rows are added, so OnDisable can put the list back at its starting
        // scroll position.
        m_DefaultPosition = m_AchievementsContainer.anchoredPosition;

        m_AchievementsModel = new AchievementsListModel
        {
            AchievementsList = new List<AchievementModel>(),
        };

        LoadAchievemets();
        // Runs after LoadAchievemets because it iterates the list that call fills.
        CreateAchievementsObjects();
    }

    private void OnEnable()
    {
        m_ScrollRect.inertia = true;
    }

    private void OnDisable()
    {
        m_ScrollRect.inertia = false;   
        m_AchievementsContainer.anchoredPosition = m_DefaultPosition;
    }

    void CreateAchievementsObjects()
    {
        // The statistics are read once and shared by every row.
        StatisticModel statistic = StatisticController.Instance.GetStatisticFromFile;

        foreach (AchievementModel achievemnt in m_AchievementsModel.AchievementsList)
        {
            RectTransform achievemntObject = Instantiate(m_AchievementPrefab, m_AchievementsContainer);
            AchievementScript achievementScript = achievemntObject.GetComponent<AchievementScript>();
            achievementScript.SetAchievementsUIValues(achievemnt);

            int currentStatisticValue = GetCurrentValue(achievemnt.AchievementType, statistic);
            AchievementStage currentStage = GetStageByValue(achievemnt.Stages, currentStatisticValue);

            achievementScript.SetAchievementStage(currentStage, currentStatisticValue);
        }
    }

    void LoadAchievemets()
    {
        // Resources.Load yields null when no asset exists at this path, and .text is read without
        // a check, so the asset must be present.
        string json = Resources.Load<TextAsset>(Constants.Resourses_AchievementsPath).text;
        m_AchievementsModel = JsonUtility.FromJson<AchievementsListModel>(json);
    }

    int GetCurrentValue(AchievementTypes _type, StatisticModel _statistic)
    {
        int statisticValue = 0;
        switch (_type)
        {
            // Games played is counted by the statistic's death count; a type with no case here
            // returns 0.
            case AchievementTypes.GamesPlayed:              statisticValue = _statistic.DeathCount; break;
            case AchievementTypes.TotalScore:               statisticValue = _statistic.TotalScore; break;
            case AchievementTypes.BestScore:                statisticValue = _statistic.BestScore; break;
            case AchievementTypes.PerfectJumpPerGame:       statisticValue = _statistic.PerfectJumpPerGame; break;
            case AchievementTypes.PerfectJumpsTotal:        statisticValue = _statistic.PerfectJumpTotal; break;
            case AchievementTypes.PerfectJumpsCombo:        statisticValue = _statistic.PerfectJumpCombo; break;
        }

        return statisticValue;
    }

    /// <summary>
    /// Returns the last stage reached before the first stage above the value, so the stages must be
    /// in ascending StageValue order. With stages 10, 50 and 100 and a value of 60, stages 10 and
    /// 50 pass, 100 breaks the loop, and the 50 stage is returned. An empty list, or a first stage
    /// above the value, returns null.
    /// </summary>
    AchievementStage GetStageByValue(List<AchievementStage> _stages, int _statisticValue)
    {
        AchievementStage stage = null;
        foreach(AchievementStage currentStage in _stages)
        {
            if (currentStage.StageValue <= _statisticValue)
            {
                stage = currentStage;
            }
            else
            {
                break;
            }
        }

        return stage;
    }
}
