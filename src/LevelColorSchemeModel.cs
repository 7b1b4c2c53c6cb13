/*
 * Per-level colour settings for the background gradient, the towers and the perfect-jump effect.
 */
using UnityEngine;

public class LevelColorSchemeModel : MonoBehaviour
{
    public int Level;
    public Color BackgroundTopColor;
    public Color BackgroundBottomColor;
    public Color TowerColor;
    public Color PerfectJumpColor;
}
