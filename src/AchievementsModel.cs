/*
 * Serializable data shapes for achievements: a list of achievements, each with a name, a type and
 * ordered stages that carry a target value and a bonus.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AchievementsListModel
{
    public List<AchievementModel> AchievementsList;
}

[System.Serializable]
public class AchievementModel
{
    public string Name;

    public List<AchievementStage> Stages;
    public AchievementsMenuScript.AchievementTypes AchievementType;
}

[System.Serializable]
public class AchievementStage
{
    public int Stage;
    public int StageValue;
    public int BonusValue;
}
