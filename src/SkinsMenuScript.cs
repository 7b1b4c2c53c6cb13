/*
 * Shows the currency count and relays skin selections from ScrollItemScript children of the grid
 * through Action_CubeSelected. Children are collected and subscribed in Awake and unsubscribed in
 * OnDestroy. Scrolling inertia is on only while enabled, and on disable the grid returns to the
 * position recorded in Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkinsMenuScript : MonoBehaviour
{
    [SerializeField] private Text m_CurrencyText = null;
    [SerializeField] private RectTransform m_GridContainer = null;
    [SerializeField] private ScrollRect m_ScrollRect = null;

    private Vector3 m_DefaultPosition;
    private List<ScrollItemScript> m_SkinItemsList = new List<ScrollItemScript>();


    public event Action<string> Action_CubeSelected;
    /// <summary>
    /// Write-only and updates only the displayed text.
    /// </summary>
    public int SetCurrency { set => m_CurrencyText.text = value.ToString(); }
    
    private void OnEnable()
    {
        m_ScrollRect.inertia = true;
    }

    private void OnDisable()
    {
        m_ScrollRect.inertia = false;
        m_GridContainer.anchoredPosition = m_DefaultPosition;
    }

    private void Awake()
    {
        m_CurrencyText.text = GameCurrencyController.Instance.GetCurrency.ToString();
        SubscribeCubeSelect();
    }

    private void Start()
    {
        m_DefaultPosition = m_GridContainer.anchoredPosition;
    }

    private void SubscribeCubeSelect()
    {
        // Only active children present at Awake are found, so items added later are never relayed.
        m_SkinItemsList = m_GridContainer.GetComponentsInChildren<ScrollItemScript>().ToList();

        foreach (ScrollItemScript skin in m_SkinItemsList)
        {
            skin.Action_Selected += SkinSelected;
            skin.SetController = this;
        }
    }

    private void OnDestroy()
    {
        foreach (ScrollItemScript skin in m_SkinItemsList)
        {
            skin.Action_Selected -= SkinSelected;
        }
    }

    private void SkinSelected(string _code)
    {
        Action_CubeSelected?.Invoke(_code);
    }
}
