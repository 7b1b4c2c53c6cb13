using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One leaderboard row: position, name and score.
/// </summary>
public class RecordItem : MonoBehaviour
{
    [SerializeField] private Text m_PositionText;
    [SerializeField] private Text m_NameText;
    [SerializeField] private Text m_ScoreText;

    public string SetPosition { set => m_PositionText.text = value; }
    public string SetName { set => m_NameText.text = value; }
    public string SetScore { set => m_ScoreText.text = value; }
}
