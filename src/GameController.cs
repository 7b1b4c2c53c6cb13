/*
 * Holds the game state for one scene (start, play, lose), the player and camera transforms and the
 * extra-life flag, and raises events when the game is lost or the extra-life flag is set. GameLose
 * switches to the lose state, plays the fall sound and disables the camera script before notifying
 * listeners. AddDataAfterEndGame then sends analytics, folds the finished game into the
 * statistics, pays achievement bonuses and adds the game's currency. Unlike the other managers it
 * does not call DontDestroyOnLoad.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour
{
    [SerializeField] Camera m_Camera;
    public static GameController Instance;

    public enum GameStates
    {
        start,
        play,
        lose
    }
    /// <summary>
    /// While true, AddDataAfterEndGame skips the achievement check on the end-game screen.
    /// </summary>
    private bool m_IsExtraLifeGetted;
    private Transform m_Player;
    private GameStates m_State;

    public event Action Action_GameLose;
    public event Action Action_ExtraLife;
    public GameStates GetGameState
    {
        get { return m_State; }
        set { m_State = value; }
    }

    public Transform GetPlayer
    {
        get { return m_Player; }
        set { m_Player = value; }
    }
    public Transform GetCamera
    {
        get { return m_Camera.transform; }
    }
    public bool ExtraLife
    {
        get { return m_IsExtraLifeGetted; }
        // Every assignment raises Action_ExtraLife, even when the value does not change.
        set
        {
            m_IsExtraLifeGetted = value;
            if (Action_ExtraLife != null)
            {
                Action_ExtraLife();
            }

        }
    }
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        m_State = GameStates.start;
        // Needs a PlayerController in the scene when Awake runs; otherwise FindObjectOfType
        // returns null and reading its transform throws.
        m_Player = FindObjectOfType<PlayerController>().transform;
    }

    public void GameLose()
    {
        m_State = GameStates.lose;
        AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.Fall);
        m_Camera.GetComponent<CameraScript>().enabled = false;
        if (Action_GameLose != null)
        {
            Action_GameLose();
        }
    }

    public void AddDataAfterEndGame()
    {
        AppsFlyerController.Instance.SendAppsFlyerEvent(AppsFlyerController.RichEventTypes.GamePlayed);
        AppMetricaEventsManager.Instance.SendMetricaEvent(AppMetricaEventsManager.MetricaEventType.GamePlayed);
        int score = (int)ScoreManager.Instance.GetScore;
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.Score, score);
        // The same score is added to the running total and also offered as best score, which
        // AddNewData only ever raises.
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.BestScore, score);
        // This game is counted in memory before the bonus check, so games-played stages can open;
        // the Death entry below then only saves.
        StatisticController.Instance.GetStatistic.DeathCount++;
        if (!m_IsExtraLifeGetted)
        {
            EndGameUIScript.Instance.CheckOpenedAchievements();
        }
        // Compares the saved file with the in-memory model, so it must run before the Death entry
        // below saves the model; after that save both would match and no stage would pay.
        GameCurrencyController.Instance.CalculateAchievementsBonusCurrency();
        StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.Death, 0);
        // Adds ScoreManager's GameCurreny value to the balance, which the setter then saves.
        GameCurrencyController.Instance.AddCurrency = ScoreManager.Instance.GameCurreny;
    }
}
