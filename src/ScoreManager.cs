/*
 * Keeps the running float score and an integer currency, shown as text each frame with the score
 * truncated to an integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    [SerializeField] private Text m_ScoreText;
    [SerializeField] private Text m_CurrencyText;

    private float m_Score;
    private int m_GameCurrency;

    private float m_ScoreCoeficient = 1;

    public static ScoreManager Instance;

    public float GetScore
    {
        get { return m_Score; }
    }

    public float ScoreCoeficient
    {
        set { m_ScoreCoeficient = value;}
    }

    public int GameCurreny
    {
        get { return m_GameCurrency; }
        // Assigning adds to the total rather than replacing it: setting 5 on 10 gives 15.
        set { m_GameCurrency += value; }
    }

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
    }

    public void AddScore(float _value)
    {
        // The value is scaled and halved: value 3 at coefficient 2 adds 3.
        m_Score += _value * m_ScoreCoeficient / 2;
    }

    private void Update()
    {
        m_ScoreText.text = ((int)m_Score).ToString();
        m_CurrencyText.text = m_GameCurrency.ToString();
    }
}
