/*
 * Displays one achievement entry. SetAchievementsUIValues must run first: it stores the model and
 * shows its name. SetAchievementStage then takes the reached stage, loads the matching icon and
 * fills the progress bar and texts. Progress is the current value measured against the next
 * stage's StageValue. At stage index 4 the stage's own value is used instead, and the bonus text
 * is cleared.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AchievementScript : MonoBehaviour
{
  [SerializeField] private Text m_NameText, m_CurrencyBonusText, m_ProgressBarText;
  [SerializeField] private Image m_ProgressBar, m_Icon;

  private AchievementModel m_Model;
  private AchievementStage m_CurrentStage;
  private int m_CurrentIndex, m_CurrentValue;

  public AchievementsMenuScript.AchievementTypes GetAchievementType
  {
    get { return m_Model.AchievementType; }
  }

  public void SetAchievementsUIValues(AchievementModel _model)
  {
    m_Model = _model;

    m_NameText.text = m_Model.Name;
  }

  public void SetAchievementStage(AchievementStage _currentStage, int _currentValue)
  {
    m_CurrentValue = _currentValue;

    // A null stage means no stage has been reached yet, so the entry shows the first stage at
    // index 0.
    if (_currentStage != null)
    {
      m_CurrentStage = _currentStage;
      m_CurrentIndex = m_Model.Stages.IndexOf(m_CurrentStage);
    }
    else
    {
      m_CurrentStage = m_Model.Stages[0];
      m_CurrentIndex = 0;
    }

    // The sprite number is always the stage index plus one, so index 0 loads level_1 and index 2
    // loads level_3.
    m_Icon.sprite = LoadAchievementsIcons(m_CurrentIndex == 0 ? 1 : m_CurrentIndex + 1);

    SetAchievementProgress();
  }

  private void SetAchievementProgress()
  {
    m_ProgressBar.fillAmount = GetAchievementProgress();
  }

  /// <summary>
  /// Besides returning the fill amount, this writes the progress and bonus texts. With _nextstage
  /// left at 1, a value of 30 against a next StageValue of 50 shows "30/50" and "+" with the
  /// current stage's BonusValue, and returns 0.6.
  /// </summary>
  private float GetAchievementProgress(int _nextstage = 1)
  {
    int maxValue = 1;

    if (m_CurrentIndex == 4)
    {  
      maxValue = m_Model.Stages[m_CurrentIndex].StageValue;

      m_ProgressBarText.text = m_CurrentValue.ToString();

      m_CurrencyBonusText.text = string.Empty;
    }
    else
    {
      maxValue = m_Model.Stages[m_CurrentIndex + _nextstage].StageValue;

      m_ProgressBarText.text = m_CurrentValue + "/" + maxValue;
      m_CurrencyBonusText.text = "+" + m_Model.Stages[m_CurrentIndex].BonusValue.ToString();
    }

    // decimal.Divide keeps the fraction that integer division would drop. A StageValue of zero
    // makes it throw.
    return (float)decimal.Divide(m_CurrentValue, maxValue);
  }

  /// <summary>
  /// Each type has its own folder of level_&lt;n&gt; sprites, and GamesPlayed shares DefaultIcons
  /// with any unlisted type. Resources.Load returns null when no sprite exists at the path.
  /// </summary>
  private Sprite LoadAchievementsIcons(int _index)
  {
    switch (m_Model.AchievementType)
    {
      case AchievementsMenuScript.AchievementTypes.GamesPlayed:
        return Resources.Load<Sprite>("AchievementsIcons/DefaultIcons/level_" + _index);
      case AchievementsMenuScript.AchievementTypes.TotalScore:
        return Resources.Load<Sprite>("AchievementsIcons/TotalScoreIcons/level_" + _index);
      case AchievementsMenuScript.AchievementTypes.BestScore:
        return Resources.Load<Sprite>("AchievementsIcons/BestScoreIcons/level_" + _index);
      case AchievementsMenuScript.AchievementTypes.PerfectJumpPerGame:
        return Resources.Load<Sprite>("AchievementsIcons/PerfectJumpPerGameIcons/level_" + _index);
      case AchievementsMenuScript.AchievementTypes.PerfectJumpsTotal:
        return Resources.Load<Sprite>("AchievementsIcons/PerfectJumpTotalIcons/level_" + _index);
      case AchievementsMenuScript.AchievementTypes.PerfectJumpsCombo:
        return Resources.Load<Sprite>("AchievementsIcons/PerfectJumpComboIcons/level_" + _index);
      default:
        return Resources.Load<Sprite>("AchievementsIcons/DefaultIcons/level_" + _index);
    }
  }
}
