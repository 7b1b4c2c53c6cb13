/*
 * Maps the current score to a difficulty level from 1 to 15, each with its own spawn chances for
 * big, moving and invisible platforms and a score multiplier. Every frame the score is placed in a
 * band, and SetParameters applies that band's values only when its level differs from the current
 * one, then raises Action_LevelChanged. Other code reads the chances through the public getters.
 */
using System;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public static LevelController Instance;
    /// <summary>
    /// These starting values match level 1, with the moving and invisible chances at 0.
    /// </summary>
    private int m_BigPlatformSpawnChance = 100;
    private int m_MovingPlatformSpawnChance;
    private int m_InvisiblePlatformSpawnChance;
    private int m_CurrentLevel;

    public event Action Action_LevelChanged;
    public int GetBigPlatformSC
    {
        get { return m_BigPlatformSpawnChance; }
    }
    public int GetMovingPlatformSC
    {
        get { return m_MovingPlatformSpawnChance; }
    }
    public int GetInvisiblePlatformSC
    {
        get { return m_InvisiblePlatformSpawnChance; }
    }
    public int GetCurrentLevel
    {
        get { return m_CurrentLevel; }
    }

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
        // Starting at level 1 makes the first band's call return early, so level 1 never writes
        // the score multiplier or raises the event.
        m_CurrentLevel = 1;
    }

    private void Update()
    {
        CalculateSpawnParameters();
    }


    private void CalculateSpawnParameters()
    {
        // Bands are 150 points wide and include their upper bound, so 150 is level 1 and 151 is
        // level 2; the band from 1800 to 2100 is 300 wide.
        int score = (int)ScoreManager.Instance.GetScore;
        if (score <= 150)
        {
            SetParameters(100, 0, 0, 1, 1);
        }

        else if (score > 150 && score <= 300)
        {
            SetParameters(90, 5, 0, 1.1f, 2);
        }
        else if (score > 300 && score <= 450)
        {
            SetParameters(80, 10, 5, 1.2f, 3);
        }
        else if (score > 450 && score <= 600)
        {
            SetParameters(70, 15, 10, 1.3f, 4);
        }
        else if (score > 600 && score <= 750)
        {
            SetParameters(60, 20, 15, 1.4f, 5);
        }
        else if (score > 750 && score <= 900)
        {
            SetParameters(50, 30, 25, 1.5f, 6);
        }
        else if (score > 900 && score <= 1050)
        {
            SetParameters(30, 45, 35, 1.6f, 7);
        }
        else if (score > 1050 && score <= 1200)
        {
            SetParameters(10, 65, 65, 1.7f, 8);
        }
        else if (score > 1200 && score <= 1350)
        {
            SetParameters(10, 65, 65, 1.8f, 9);
        }
        else if (score > 1350 && score <= 1500)
        {
            SetParameters(10, 65, 65, 1.9f, 10);
        }
        else if (score > 1500 && score <= 1650)
        {
            SetParameters(10, 65, 65, 2.0f, 11);
        }
        else if (score > 1650 && score <= 1800)
        {
            SetParameters(10, 65, 65, 2.1f, 12);
        }
        else if (score > 1800 && score <= 2100)
        {
            SetParameters(10, 65, 65, 2.2f, 13);
        }
        else if (score > 2100 && score <= 2250)
        {
            SetParameters(10, 65, 65, 2.3f, 14);
        }
        else
        {
            SetParameters(5, 85, 85, 2.4f, 15);
            Debug.Log("АД");
        }

    }

    private void SetParameters(int _bpChance, int _movePlatformChance, int _visibleChance, float _scoreCoeficient, int _level)
    {
        // This runs every frame, so the early return limits the work and the event to frames where
        // the level changes.
        if (m_CurrentLevel == _level)
        {
            return;
        }
        ScoreManager.Instance.ScoreCoeficient = _scoreCoeficient;
        SpawnParameters(_bpChance, _movePlatformChance, _visibleChance);
        // Always true here, because equal levels returned above.
        if (m_CurrentLevel != _level)
        {
            m_CurrentLevel = _level;
            if (Action_LevelChanged != null)
            {
                Action_LevelChanged();
            }
        }
    }
    /// <summary>
    /// The three chances are stored as given and need not add up to 100; level 8 stores 10, 65 and
    /// 65.
    /// </summary>
    private void SpawnParameters(int _bpChance, int _movePlatformChance, int _visibleChance)
    {
        m_BigPlatformSpawnChance = _bpChance;
        m_MovingPlatformSpawnChance = _movePlatformChance;
        m_InvisiblePlatformSpawnChance = _visibleChance;
    }

}
