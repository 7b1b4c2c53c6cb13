using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-scene singleton giving the tower and perfect-jump colours of the current level, from the
/// white or the black set of schemes as the colour-mode setting says.
/// </summary>
public class LevelColorSchemeController : MonoBehaviour
{
    public static LevelColorSchemeController Instance;

    [SerializeField] private List<LevelColorSchemeModel> m_WhiteSchemes;
    [SerializeField] private List<LevelColorSchemeModel> m_BlackSchemes;

    public Color GetCurrentTowerColor
    {
        get { return GetCurrentScheme().TowerColor; }
    }

    public Color GetPerfectJumpColor
    {
        get { return GetCurrentScheme().PerfectJumpColor; }
    }

    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Chosen at each read: the scheme with the highest level not above the current one. Schemes
    /// are listed by ascending level, the first at level 1.
    /// </summary>
    private LevelColorSchemeModel GetCurrentScheme()
    {
        List<LevelColorSchemeModel> schemes = PlayerPrefs.GetInt(Constants.Setting_ColorMode, 1) == 1 ? m_WhiteSchemes : m_BlackSchemes;
        LevelColorSchemeModel currentScheme = schemes[0];
        foreach (LevelColorSchemeModel scheme in schemes)
        {
            if (scheme.Level <= LevelController.Instance.GetCurrentLevel)
            {
                currentScheme = scheme;
            }
        }

        return currentScheme;
    }
}
