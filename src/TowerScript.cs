/*
 * Runs one generated tower. It follows the player to remove itself once left behind, counts a jump
 * over the tower, and blends the second material of the platform and tower to the level color or
 * the perfect-jump color. It subscribes to the level-changed and perfect-jump events in Start and
 * unsubscribes in OnDestroy. For invisible towers it leaves level colors to TowerVisiableScript.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
/// <summary>
/// Generated tower script.
/// </summary>
public class TowerScript : MonoBehaviour
{
    [SerializeField] Transform m_PlatformTransform;
    [SerializeField] Transform m_TowerTransform;
    [SerializeField] TowerMoveScript m_MoveScript;
    [SerializeField] TowerVisiableScript m_VisiableScript;
 
    Transform m_Player;
    PlatformScript m_PlatformScript;
    bool m_IsPerfectJumped;
    bool m_IsJumpOverAdded;
    bool m_IsInvisibleTower;
    List<Renderer> m_MeshRenderersParts = new List<Renderer>();
 
 
    public TowerTypes TowerType;
    public enum TowerTypes
    {
        BasicTower,
        DoubleTower,
        BigTower 
    }
 
    void Start()
    {
        m_Player = GameController.Instance.GetPlayer;
        LevelController.Instance.Action_LevelChanged += LevelChanged;
 
        m_PlatformScript = m_PlatformTransform.GetComponent<PlatformScript>();
        m_PlatformScript.Action_perfectJump += PerfectJump;

        m_MeshRenderersParts.Add(m_PlatformTransform.GetComponent<Renderer>());
        m_MeshRenderersParts.Add(m_TowerTransform.GetComponent<Renderer>());
 
        // The initial call gives a new tower the current level color over 3 seconds.
        LevelChanged();
    }
 
    void OnDestroy()
    {
        LevelController.Instance.Action_LevelChanged -= LevelChanged;
        m_PlatformScript.Action_perfectJump -= PerfectJump;
    }
 
    void FixedUpdate()
    {
        // The tower is destroyed once the player is more than 25 units past it on x.
        if (m_Player.position.x - 25 > transform.position.x) { Destroy(gameObject); }
        if (m_PlatformScript.IsPlayerLanded || m_IsJumpOverAdded) { return; }
        // A jump-over is counted once, when the player passes the platform's right edge without
        // landing. With the tower at x 10 and a platform 4 wide, the count happens when the
        // player's x is above 12.
        if (m_Player.position.x > transform.position.x + m_PlatformTransform.GetComponent<Renderer>().bounds.size.x / 2)
        {
            m_IsJumpOverAdded = true;
            StatisticController.Instance.AddNewData(StatisticController.StatisticDataType.JumpOverTower, 1);
        }
    }
 
    void LevelChanged()
    {
        // After a perfect jump the tower keeps the perfect color through later level changes.
        if (m_IsPerfectJumped) { return; }
        
        // Running color coroutines are stopped first, so two blends never write the same material.
        StopAllCoroutines();

        Color targetColor = LevelColorSchemeController.Instance.GetCurrentTowerColor;

        ChangeTowerColor(targetColor, 3);
    }
 
    void PerfectJump()
    {
        m_IsPerfectJumped = true;
        StopAllCoroutines();

        Color targetColor = LevelColorSchemeController.Instance.GetPerfectJumpColor;

        ChangeTowerColor(targetColor, .75f);
    }

    void ChangeTowerColor(Color _color, float _time)
    {
        foreach (var renderer in m_MeshRenderersParts)
        {
            if (!m_IsInvisibleTower) 
            { StartCoroutine(ChangeColor(renderer.materials[1], renderer.materials[1].color, _color, _time)); }
            else 
            { 
                // Invisible towers take the level color through TowerVisiableScript at its next
                // fade-in, but a perfect jump blends directly and cancels that pending change.
                if (m_IsPerfectJumped) 
                { 
                    m_VisiableScript.ChangeColor = false;
                    StartCoroutine(ChangeColor(renderer.materials[1], renderer.materials[1].color, _color, _time)); 
                }
                else { m_VisiableScript.ChangeColor = true; }
            }
        }
    }
 
    IEnumerator ChangeColor(Material _mat, Color _fromColor, Color _toColor, float time)
    {
        float t = 0;
 
        // t grows by deltaTime divided by time. A 3 second blend at 60 frames per second takes
        // about 180 frames, and the last colour set is the one at the final t that is at most 1.
        while (t <= 1)
        {
            Color step = Color.Lerp(_fromColor, _toColor, t);
            _mat.color = step;
 
            yield return null;
 
            t += Time.deltaTime / time;
        }
        
        yield return null;
    }

    #region  Interfaces methods
 
    public void SetTowerMoving(bool _isMove) { m_MoveScript.enabled = _isMove; }
    /// <summary>
    /// The invisible flag and the visibility script are switched together, so ChangeTowerColor's
    /// branch matches whether fading is running.
    /// </summary>
    public void SetTowerInvisible(bool _isInvisible) { m_IsInvisibleTower = _isInvisible; m_VisiableScript.enabled = _isInvisible; }
 
    #endregion
}
