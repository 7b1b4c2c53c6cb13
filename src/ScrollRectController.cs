/*
 * Turns a horizontal ScrollRect into a snapping carousel. After a pointer signal and a half-second
 * delay, Update finds the child closest to this widget's position and tweens the scroll so that
 * child sits at the viewport centre. Each snap stores the item and raises
 * Action_CurrentItemChanged with its ScrollItemScript. Horizontal scrolling is off on every enable
 * and is switched through SetScrollState, which also snaps to the first child. Disabling restores
 * the content's starting position.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectController : MonoBehaviour
{
  private ScrollRect m_ScrollRect;
  private HorizontalLayoutGroup m_LayoutGroup;
  private RectTransform m_Maintransform, m_CurrentItem;
  private Vector3 m_DefaultPosition;
  private RectTransform m_Content;
  private bool m_IsCalculateNearestElement = false;

  private List<RectTransform> m_ContentChildsList = new List<RectTransform>();  

  public event Action<ScrollItemScript> Action_CurrentItemChanged;

  public bool SetScrollState
  {
    set
    {
      m_ScrollRect.horizontal = value;
      // Relies on Start having filled the child list. Because horizontal is set before the snap,
      // passing false zeroes the horizontal offset.
      SnapToNearestElement(m_ContentChildsList[0]);
    }
  }

  public RectTransform GetCurrentItem
  {
    get { return m_CurrentItem; }
  }

  private void Awake()
  {
    m_ScrollRect = GetComponent<ScrollRect>();
    m_Content = m_ScrollRect.content;
  }

  private void Start()
  {
    m_LayoutGroup = m_Content.GetComponent<HorizontalLayoutGroup>();
    m_Maintransform = GetComponent<RectTransform>();
    m_DefaultPosition = m_Content.anchoredPosition;
    // Half-screen padding on both sides lets the first and last items reach the centre of a
    // full-width view.
    m_LayoutGroup.padding.right = Screen.width / 2;
    m_LayoutGroup.padding.left = Screen.width / 2;

    // Children are captured once, so items added later are never snap targets.
    foreach(RectTransform child in m_Content)
      m_ContentChildsList.Add(child);
  }

  private void OnEnable()
  {
    m_ScrollRect.horizontal = false;
  }

  private void OnDisable()
  {
    m_Content.anchoredPosition = m_DefaultPosition;
  }

  private void Update()
  {
    // The flag is cleared before snapping, so one timer triggers exactly one snap.
    if (m_IsCalculateNearestElement)
    {
      m_IsCalculateNearestElement = false;

      CalculateNearestElement();
    }
  }

  /// <summary>
  /// true arms a snap after 0.5 seconds. false stops any pending timer before it can set the flag.
  /// </summary>
  public void ScrollRectPointer(bool _value)
  {
    if (!_value)
    {
      StopAllCoroutines();
      return;
    } 

    StartCoroutine(PointUpTimer(_value));
  }

  private IEnumerator PointUpTimer(bool _value)
  {
    yield return new WaitForSeconds(!_value ? 0.0f : 0.5f);

    m_IsCalculateNearestElement = _value;
  }

  private void CalculateNearestElement()
  {
    RectTransform currentNearestElement = null;
    float distance = 0;

    // Linear scan keeping the smallest world distance to this widget's position, with ties keeping
    // the earlier child. The list must be non-empty, or the snap receives null.
    foreach(RectTransform element in m_ContentChildsList)
      if (!currentNearestElement)
      {
        distance = Vector2.Distance(element.position, GetComponent<RectTransform>().position);
        currentNearestElement = element;
      }
      else
      {
        float tempDistance = Vector2.Distance(element.position, GetComponent<RectTransform>().position);

        if (distance > tempDistance)
        {
          distance = tempDistance;
          currentNearestElement = element;
        }
      }

    SnapToNearestElement(currentNearestElement);
  }

  private void SnapToNearestElement(RectTransform target)
  {
    m_CurrentItem = target;

    if (Action_CurrentItemChanged != null)
      Action_CurrentItemChanged(m_CurrentItem.GetComponent<ScrollItemScript>());

    Vector3 itemCenterPositionInScroll = GetWorldPointInWidget(m_Maintransform, GetWidgetWorldPoint(target));
    Vector3 targetPositionInScroll = GetWorldPointInWidget(m_Maintransform, GetWidgetWorldPoint(m_ScrollRect.viewport));

    Vector3 scrolloffset = targetPositionInScroll - itemCenterPositionInScroll;
    scrolloffset.z = 0;

    // Axes the ScrollRect cannot move along get no offset.
    if (!m_ScrollRect.horizontal)
      scrolloffset.x = 0;

    if (!m_ScrollRect.vertical)
      scrolloffset.y = 0;

    // The offset is divided by the scrollable range, content size minus view size. With content
    // 3000 wide, a view 1000 wide and the item centre 500 right of the viewport centre, the x
    // offset is -500/2000 = -0.25, so normalized x rises by 0.25.
    Vector2 normalizedScrolledOffset = new Vector2(scrolloffset.x / (m_Content.rect.size.x - m_Maintransform.rect.size.x),
                                                   scrolloffset.y / (m_Content.rect.size.y - m_Maintransform.rect.size.y));

    Vector2 scrolledNormalizedPosition = m_ScrollRect.normalizedPosition - normalizedScrolledOffset;

    // Clamping keeps elastic and clamped rects inside 0..1, while unrestricted ones may go past.
    if (m_ScrollRect.movementType != ScrollRect.MovementType.Unrestricted)
    {
      scrolledNormalizedPosition.x = Mathf.Clamp01(scrolledNormalizedPosition.x);
      scrolledNormalizedPosition.y = Mathf.Clamp01(scrolledNormalizedPosition.y);
    }

    m_ScrollRect.DONormalizedPos(scrolledNormalizedPosition, 0.25f);
  }

  private Vector3 GetWidgetWorldPoint(RectTransform target)
  {
    // Moves the point from the pivot to the rect's centre: a 200-wide rect with pivot x 0 gets
    // +100, and pivot x 0.5 gets 0. The parent then converts the point to world space.
    var pivotOffset = new Vector3(
        (0.5f - target.pivot.x) * target.rect.size.x,
        (0.5f - target.pivot.y) * target.rect.size.y,
        0f);

    var localPosition = target.localPosition + pivotOffset;

    return target.parent.TransformPoint(localPosition);
  }

  private Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
  {
    return target.InverseTransformPoint(worldPoint);
  }
}
