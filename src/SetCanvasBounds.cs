/*
 * Stretches the panel's anchors over the screen rectangle when the component wakes.
 */
using UnityEngine;
 
/// <summary>
/// Adjusts the offsetMinimum and offsetMaximum of the attached RectTransform to safe area, as defined by platform.
/// </summary>
public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform panel;
 
    Rect lastSafeArea = new Rect(0, 0, 0, 0);
 
	Rect GetSafeArea ()
    {
        float xMin = 0f;
        float yMin = 0f;
        float width = Screen.width;
        float height = Screen.height;
 
        return new Rect (xMin, yMin, width, height);
    }

    void Awake ()
    {
        Rect safeArea = GetSafeArea();
 
        // lastSafeArea starts with zero size, so on any non-zero screen the first Awake applies
        // the area.
        if (safeArea != lastSafeArea) {
            ApplySafeArea (safeArea);
        }
    }

    void ApplySafeArea (Rect area)
    {
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;
 
        // The anchors are divided by the screen size to make fractions. A 1080 by 1920 screen
        // gives anchorMin 0,0 and anchorMax 1,1.
        anchorMin.x/= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
 
        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;
        lastSafeArea = area;
    }
}
