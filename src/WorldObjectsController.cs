/*
 * Builds the endless row of towers ahead of the player. Start lays out a first batch, then each
 * frame adds one tower while the player is within five maximum gaps of the furthest tower X. Each
 * tower's type comes from the big-tower chance, its gap and height are random and then corrected
 * against the previous tower, and chance may make it moving or invisible. The level-changed event
 * replaces all three chances, which until then give only wide towers and none moving or invisible.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldObjectsController : MonoBehaviour
{
    [SerializeField] private float m_Ymin = -8f;
    [SerializeField] private float m_YMax = 6f;
    [SerializeField] private float m_Xmin = 5f;
    [SerializeField] private float m_Xmax = 10f;
    /// <summary>
    /// Indexed by TowerTypes value, so the list order must match the enum.
    /// </summary>
    [Header("Prefabs")][SerializeField] private List<GameObject> WorldObjects;
    [SerializeField] private int m_StepCount = 100;

    private float m_CurrentX;
    private float m_PreviosYpos;
    private Transform m_Player;
    /// <summary>
    /// The previous tower's type and height feed the next tower's corrections.
    /// </summary>
    private TowerScript.TowerTypes m_PreviosIndex;
    private TowerScript.TowerTypes m_CurrentIndex;

    private int m_MovingPlatformSpawnChance;
    private int m_InvisiblePlatformSpawnChance;
    private int m_Percent = 100;

    private int m_BigPlatformSpawnChance = 100;

    private void Start()
    {
        m_Player = GameController.Instance.GetPlayer;

        LevelController.Instance.Action_LevelChanged += UpdateTowersSpawnParameters;

        GenerateWorld();
    }

    private void OnDestroy()
    {
        LevelController.Instance.Action_LevelChanged -= UpdateTowersSpawnParameters;
    }

    private void Update()
    {
        UpdateWorldObjects();
    }

    private void UpdateWorldObjects()
    {
        // With the default maximum gap of 10, this keeps towers at least 50 units ahead.
        if (m_Player.position.x + m_Xmax * 5 > m_CurrentX)
        {
            CreateNewTower();
        }
    }

    private void GenerateWorld()
    {
        for (int i = 0; i < m_StepCount; i++)
        {
            CreateNewTower();
        }
    }

    private void CreateNewTower()
    {
        m_CurrentIndex = GetPlatformIndex();

        // X is cumulative, but Y is an absolute height in [-8, 6], not relative to the last tower.
        float offsetBetweenTowers = Random.Range(m_Xmin, m_Xmax);
        float offsetYAxis = Random.Range(m_Ymin, m_YMax);

        offsetBetweenTowers += CalculateCorrectionXAxis(offsetBetweenTowers);
        offsetYAxis += CalculateCorrectionYAxis(offsetYAxis);

        m_CurrentX += offsetBetweenTowers;

        GameObject newTower = Instantiate(WorldObjects[(int)m_CurrentIndex], new Vector3(m_CurrentX, offsetYAxis), new Quaternion());
        TowerScript newTowerScript = newTower.GetComponent<TowerScript>();

        newTowerScript.SetTowerMoving(CalculateChance(m_MovingPlatformSpawnChance));
        newTowerScript.SetTowerInvisible(CalculateChance(m_InvisiblePlatformSpawnChance));

        m_PreviosIndex = m_CurrentIndex;
        m_PreviosYpos = offsetYAxis;
    }

    /// <summary>
    /// Returns an X offset. Rules: a wide tower gets at least 3 units; two wide towers in a row get
    /// 1-2 more when close; a basic tower is pulled in by two fifths of the gap; a basic tower after
    /// a wide one is pushed out when under 5.
    /// </summary>
    private float CalculateCorrectionXAxis(float _xPos)
    {
        float xCorrection = 0;

        if (m_CurrentIndex == TowerScript.TowerTypes.BigTower || m_CurrentIndex == TowerScript.TowerTypes.DoubleTower)
        {
            if (_xPos < 3)
            {
                xCorrection += 2;
            }
        }

        if (_xPos < 6)  
        {
            if (m_CurrentIndex == TowerScript.TowerTypes.BigTower || m_CurrentIndex == TowerScript.TowerTypes.DoubleTower)
            {
                if (m_PreviosIndex == TowerScript.TowerTypes.BigTower || m_PreviosIndex == TowerScript.TowerTypes.DoubleTower)
                {
                    xCorrection += Random.Range(1f, 2f);
                }
            }
        }

        if (m_CurrentIndex == TowerScript.TowerTypes.BasicTower)
        {
            if (m_PreviosIndex == TowerScript.TowerTypes.BasicTower || _xPos > 5)
            {
                // Two basic towers with gap 8: 8 / 2.5 = 3.2 is removed, leaving 4.8.
                xCorrection -= _xPos / 2.5f;  
            }
        }

        // Basic after big with gap 7: the pull-in gives -2.8, leaving 4.2, under 5, so 2 to 3 is
        // added for a gap of 6.2 to 7.2.
        if (m_PreviosIndex == TowerScript.TowerTypes.DoubleTower || m_PreviosIndex == TowerScript.TowerTypes.BigTower)
        {
            if (m_CurrentIndex == TowerScript.TowerTypes.BasicTower && ((_xPos + xCorrection) < 5))
            {
                xCorrection += Random.Range(2f, 3f);
            }
        }
        return xCorrection;
    }

    private float CalculateCorrectionYAxis(float _yPos)
    {
        float yCorrection = 0;

        // A rise of more than 8 is cut by 3: going from -7 to 4 the height becomes 1.
        if (m_PreviosYpos < _yPos && Mathf.Abs(_yPos - m_PreviosYpos) > 8)
        {
            yCorrection -= 3f;
        }

        return yCorrection;
    }

    private TowerScript.TowerTypes GetPlatformIndex()
    {
        // With big chance 40 and a roll of 1..100, 1-59 gives basic, 60-79 big and 80-100 double;
        // the default 100 gives no basic, 1-49 big and the rest double.
        int temp = Random.Range(1, m_Percent + 1);

        if (temp < (m_Percent - m_BigPlatformSpawnChance))
        {
            return TowerScript.TowerTypes.BasicTower;
        }
        else if (temp < (m_Percent - m_BigPlatformSpawnChance / 2))
        {
            return TowerScript.TowerTypes.BigTower;
        }
        else
        {
            return TowerScript.TowerTypes.DoubleTower;
        }
    }

    private bool CalculateChance(int _chance)
    {
        int temp = Random.Range(1, m_Percent + 1);

        // True when the roll is at most the chance, so 0 never fires and 100 always does.
        if (temp > _chance)
        {
            return false;
        }
        return true;
    }

    private void UpdateTowersSpawnParameters()
    {
        m_BigPlatformSpawnChance = LevelController.Instance.GetBigPlatformSC;
        m_MovingPlatformSpawnChance = LevelController.Instance.GetMovingPlatformSC;
        m_InvisiblePlatformSpawnChance = LevelController.Instance.GetInvisiblePlatformSC;
    }
}
