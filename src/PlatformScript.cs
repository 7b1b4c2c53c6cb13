/*
 * Detects the player's first landing on a non-start platform and judges whether it was a perfect
 * jump. If it was, it plays a sound, tints and shows the landing effect, and raises
 * Action_perfectJump, which TowerScript listens to. Either way the result goes to
 * StatisticController.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
 
/// <summary>
/// Platform script.
/// Detect PlayerController and perfect jump on the platform.
/// Possible bonuses for each perfect landing on the platform.
/// </summary>
public class PlatformScript : MonoBehaviour
{
    [SerializeField] bool m_IsStartPlatform;
    [SerializeField] GameObject LandEffectPrefab;
    [SerializeField] List<Transform> LandEffectSpawnPointsList;
    
    ParticleSystem m_ParticleSystem;
    bool m_IsPlayerLanded;
    bool m_IsPerfectJump;
 
    public bool IsPerfectJump { get => m_IsPerfectJump; }
    public bool IsPlayerLanded { get => m_IsPlayerLanded; }
    public event Action Action_perfectJump;

    void Start()
    {
        // The start platform never looks up the particle system, because its collisions are
        // ignored.
        if (!m_IsStartPlatform) { m_ParticleSystem = LandEffectPrefab.GetComponent<ParticleSystem>(); }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (m_IsStartPlatform) { return; }
        
        var controller = collision.gameObject.GetComponent<PlayerController>();
 
        // m_IsPlayerLanded is never reset, so only the first contact from the player is judged.
        if (controller != null && !m_IsPlayerLanded) 
        {
            m_IsPlayerLanded = true;
            StartCoroutine(CheckIsPerfectJump(controller.transform.position));
        } 
    }

    IEnumerator CheckIsPerfectJump(Vector3 _playerPosition)
    {
        foreach (var point in LandEffectSpawnPointsList)
        {
            // A landing counts as perfect when the player is within 0.15 on x of a spawn point and
            // above it. For example, a point at x 2.0 and a player at x 2.1 differ by 0.1, so the
            // y test runs.
            if (Math.Abs(_playerPosition.x - point.position.x) < 0.15f)
            {
                if (_playerPosition.y > point.position.y)
                {
                    m_IsPerfectJump = true;

                    AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.PerfectJump);

                    Color effectColor = LevelColorSchemeController.Instance.GetPerfectJumpColor;

                    var mainPS = m_ParticleSystem.main;
                    mainPS.startColor = effectColor;                    
                    var particleSystemRenderer = LandEffectPrefab.GetComponent<Renderer>() as ParticleSystemRenderer;
                    particleSystemRenderer.sharedMaterial.color = effectColor;

                    // The one effect object is moved to the matched point and destroyed after 5
                    // seconds, and the loop stops at the first match.
                    LandEffectPrefab.transform.position = point.position;
                    LandEffectPrefab.SetActive(true);
                    Destroy(LandEffectPrefab, 5f);
                   
                    if (Action_perfectJump != null) { Action_perfectJump(); }
 
                    break;
                }
            }
        }
 
        if (!m_IsPerfectJump) { AudioManager.Instance.PlaySoundEffect(AudioManager.SoundEffectType.Landing); }

        StatisticController.Instance.PerfectJumpData(m_IsPerfectJump);
 
        // All the work happens before this yield, so the result is reported in the same frame as
        // the collision.
        yield return null;
    }
}
