/*
 * Keeps lifetime and per-game player statistics in a StatisticModel held in memory and saved as
 * indented JSON in Statistic.json under the persistent data path. Gameplay code feeds values
 * through AddNewData and PerfectJumpData. Only the Death entry writes to disk: it first merges the
 * per-game records and best score with the saved file so the larger value is kept, then resets the
 * per-game counters for the next game. GetStatisticFromFile reads the file again on every access,
 * which lets callers compare the last saved state with the one in memory.
 */
using System.IO;
using UnityEngine;

public class StatisticController : MonoBehaviour
{
    public static StatisticController Instance;
    private string m_StatisticFilePath;
    /// <summary>
    /// Appended to Application.persistentDataPath, so the leading slash acts as the path separator.
    /// </summary>
    private const string _statisticFilePath = "/Statistic.json";

    private StatisticModel m_StatisticModel = new StatisticModel();

    public enum StatisticDataType
    {
        BestScore,
        Score,
        Jump,
        Death,
        JumpOverTower,
        PerfectJumpCombo
    }

    public StatisticModel GetStatistic
    {
        get { return m_StatisticModel; }
    }
    public StatisticModel GetStatisticFromFile
    {
        get { return LoadData(); }
    }
    /// <summary>
    /// Length of the current run of consecutive perfect jumps; the model's PerfectJumpCombo holds
    /// only the longest run this game.
    /// </summary>
    private int m_PerfectJumpCombo;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        m_StatisticFilePath = Application.persistentDataPath + _statisticFilePath;
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(this);
        if (!File.Exists(m_StatisticFilePath))
        {
            // File.Create returns an open stream, and disposing it closes the file so the write
            // below can open it; the new file then gets a default model.
            File.Create(m_StatisticFilePath).Dispose();
            SaveData(m_StatisticModel);

        }

        // Replaces the default model with the saved one, then clears its per-game fields.
        m_StatisticModel = LoadData();
        RestartOneGameStatistic();
    }

    private void Start()
    {

        Application.targetFrameRate = 60;
    }

    private StatisticModel LoadData()
    {
        string Json = File.ReadAllText(m_StatisticFilePath);
        return JsonUtility.FromJson<StatisticModel>(Json);
    }
    private void SaveData(StatisticModel _data)
    {
        // Stamps the device identifier into every save.
        _data.UnicId = SystemInfo.deviceUniqueIdentifier;
        string Json = JsonUtility.ToJson(_data, true);
        File.WriteAllText(m_StatisticFilePath, Json);
        // Resetting after each save means per-game fields start again from 0 once a game is
        // recorded.
        RestartOneGameStatistic();
    }

    private StatisticModel CheckOneGameStatistic(StatisticModel _currentStatistic)
    {
        // For each per-game record and the best score the larger of the two values wins; a saved
        // PerfectJumpPerGame of 7 against a current 4 saves 7. Totals are taken from memory as
        // they stand.
        StatisticModel saveFileEgzemplar = LoadData();
        _currentStatistic.PerfectJumpPerGame = _currentStatistic.PerfectJumpPerGame < saveFileEgzemplar.PerfectJumpPerGame ? saveFileEgzemplar.PerfectJumpPerGame : _currentStatistic.PerfectJumpPerGame;
        _currentStatistic.JumpOverTowerPerGame = _currentStatistic.JumpOverTowerPerGame < saveFileEgzemplar.JumpOverTowerPerGame ? saveFileEgzemplar.JumpOverTowerPerGame : _currentStatistic.JumpOverTowerPerGame;
        _currentStatistic.PerfectJumpCombo = _currentStatistic.PerfectJumpCombo < saveFileEgzemplar.PerfectJumpCombo ? saveFileEgzemplar.PerfectJumpCombo : _currentStatistic.PerfectJumpCombo;
        _currentStatistic.BestScore = _currentStatistic.BestScore < saveFileEgzemplar.BestScore ? saveFileEgzemplar.BestScore : _currentStatistic.BestScore;
        return _currentStatistic;
    }

    private void RestartOneGameStatistic()
    {
        m_StatisticModel.JumpOverTowerPerGame = 0;
        m_StatisticModel.PerfectJumpPerGame = 0;
        m_StatisticModel.PerfectJumpCombo = 0;
        m_PerfectJumpCombo = 0;
    }

    private void SaveStatistic()
    {
        m_StatisticModel = CheckOneGameStatistic(m_StatisticModel);
        SaveData(m_StatisticModel);
    }

    public void PerfectJumpData(bool _isPerfect)
    {
        if (_isPerfect)
        {
            m_PerfectJumpCombo++;
            // The run length is passed on, so the third perfect jump in a row pays three times the
            // per-jump bonus score and currency.
            AddNewData(StatisticDataType.PerfectJumpCombo, m_PerfectJumpCombo);
        }
        else
        {
            // A non-perfect jump only breaks the run; it adds no score and no statistic here.
            m_PerfectJumpCombo = 0;
        }
    }

    public void AddNewData(StatisticDataType _type, int value)
    {
        switch (_type)
        {
            case StatisticDataType.BestScore:
                // Best score is only raised, never lowered.
                if (m_StatisticModel.BestScore < value)
                {
                    m_StatisticModel.BestScore = value;
                }
                break;
            case StatisticDataType.Score:
                m_StatisticModel.TotalScore += value;
                break;
            case StatisticDataType.Jump:
                m_StatisticModel.TotalJumps += value;
                break;
            case StatisticDataType.Death:
                // GameController increments DeathCount itself and passes 0, so in that path this
                // entry just triggers the save.
                m_StatisticModel.DeathCount += value;
                SaveStatistic();
                break;
            case StatisticDataType.JumpOverTower:
                AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.BonusScore);
                ScoreManager.Instance.AddScore(Constants.BonusScore_JumpOverTower);
                ScoreManager.Instance.GameCurreny = Constants.BonusCurrency_JumpOverTower;
                m_StatisticModel.JumpOverTowerTotal += value;
                m_StatisticModel.JumpOverTowerPerGame += value;
                break;
            case StatisticDataType.PerfectJumpCombo:
                // value is the current run length, so the bonus grows with each perfect jump in a
                // row.
                ScoreManager.Instance.AddScore(Constants.BonusScore_PerfectJump * value);
                ScoreManager.Instance.GameCurreny = Constants.BonusCurrency_PerfectJump * value;
                m_StatisticModel.PerfectJumpTotal++;
                m_StatisticModel.PerfectJumpPerGame++;
                // Keeps the longest run seen since the per-game fields were last reset.
                if (m_StatisticModel.PerfectJumpCombo < value)
                {
                    m_StatisticModel.PerfectJumpCombo = value;
                }
                break;
            default:
                break;
        }
    }
}
