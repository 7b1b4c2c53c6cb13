/*
 * Switches the platform's collider between trigger and solid every physics step. The platform
 * turns solid when a body in the check box is falling or is already above the platform's top, and
 * it turns back into a trigger once the box is empty.
 */
using UnityEngine;
 
/// <summary>
/// Pass-through platform script.
/// Player can jump through platform from any side and can't land on top of it.
/// </summary>
public class PlatformEffector3D : MonoBehaviour
{
    [SerializeField] Transform m_CheckPoint;
    [SerializeField] LayerMask m_Mask;
 
    Collider[] m_Colliders;
    bool m_IsCollider;
    Collider m_Collider;
    Vector3 m_Size;
    float m_YStep;
    void Start()
    {
        m_Collider = transform.GetComponent<Collider>();
        // The box keeps the collider's x and z bounds but takes a fixed 1.5 in y, while m_YStep
        // keeps the real height for the above-the-top test.
        m_Size = m_Collider.bounds.size;
        m_YStep = m_Size.y;
        m_Size.y = 1.5f;
    }
 
    void FixedUpdate()
    {
        m_Colliders = Physics.OverlapBox(m_CheckPoint.position, m_Size, Quaternion.identity, m_Mask);
        
        if (m_Colliders.Length > 0)
        {
            foreach (var collider in m_Colliders)
            {
                var playerController = collider.GetComponent<PlayerController>();
 
                // Only the first collider found is checked, and the collider is made solid when
                // that body is falling or standing still, or when it is higher than the platform's
                // position plus its height.
                if (playerController.VerticalSpeed <= 0 ||
                    playerController.transform.position.y > transform.position.y + m_YStep)
                { m_Collider.isTrigger = false; }
 
                break;
            }
        }
        else { m_Collider.isTrigger = true; }
    }
}
