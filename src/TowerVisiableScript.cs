/*
 * Fades a tower's meshes in and out forever, with DOTween alpha tweens. Each tower gets a random
 * delay and fade time. When TowerScript requests a colour change through ChangeColor, the new
 * level colour is applied to the second material at the start of the next fade-in.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
 
/// <summary>
/// Tower visiable script.
/// Changing visibility tower part.
/// </summary>
public class TowerVisiableScript : MonoBehaviour
{
    [SerializeField] List<MeshRenderer> m_MeshRenderers;
    [SerializeField] Shader m_FadeShader;
 
    float m_TimeDelay;
    float m_FadeTime;
    float m_NextChange;
    float m_Calltime;
    bool m_IsVisible = true;
    bool m_IsChangeColor;
 
    public bool ChangeColor { set => m_IsChangeColor = value; }
 
    void Start()
    {
        // Materials are switched to the fade shader unless their name contains "Glow", and every
        // material is given render queue 3000, Unity's transparent queue.
        SetTransparentMaterials();
 
        m_TimeDelay = Random.Range(.25f, .5f);
        m_FadeTime = Random.Range(2.5f, 3f);
        
        StartCoroutine(ChangeColorCoroutine());
    }
 
    void SetTransparentMaterials()
    {
        foreach (var renderer in m_MeshRenderers)
        {
            foreach (var mat in renderer.materials)
            {
                if (!mat.name.Contains("Glow")) { mat.shader = m_FadeShader; }
                mat.renderQueue = 3000;
            }
        }
    }
 
    IEnumerator ChangeColorCoroutine()
    {
        while(true)
        {
            // m_NextChange starts at 0, so the first toggle happens on the first check after
            // Start, and each later toggle waits for the fade time plus the delay.
            if (Time.time > m_NextChange)
            {
                m_NextChange = Time.time + m_TimeDelay + m_FadeTime;
                ChangeVisible(m_IsVisible ? 0 : 1);
                m_IsVisible = !m_IsVisible;
                
                // The check runs after the flag is flipped, so the colour is set only as a fade-in
                // begins. The alpha is 0 to match the fully faded material.
                if (m_IsChangeColor && m_IsVisible)
                {
                    Color targetColor = LevelColorSchemeController.Instance.GetCurrentTowerColor;
                    targetColor.a = 0;

                    ChangeTowerColor(targetColor);
                }
            }
 
            yield return null;
        }
    }
 
    void ChangeTowerColor (Color _color)
    {
        foreach (var renderer in m_MeshRenderers) { renderer.materials[1].color = _color; }
        // The request is cleared once it is applied, so it affects one fade-in only.
        m_IsChangeColor = false;
    }
 
    void ChangeVisible(int _value)
    {
        foreach (var renderer in m_MeshRenderers)
        {
            foreach (var mat in renderer.materials) { mat.DOFade(_value, m_FadeTime); }
        }
    }
}
