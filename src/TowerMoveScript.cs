/*
 * Moves a tower's rigidbody up and down forever at a random speed between m_MinY and m_MaxY,
 * starting in a random direction.
 */
using UnityEngine;
using System.Collections;
 
/// <summary>
/// Tower moving script.
/// </summary>
public class TowerMoveScript : MonoBehaviour
{
    [SerializeField] float m_MinY = -6f;
    [SerializeField] float m_MaxY = 4.5f;
 
    float m_MoveSpeed;
    bool m_ReverseMove;
    Rigidbody m_ObjectToUse;
 
    void Start()
    {
        GenerateParameters();
 
        m_ObjectToUse = GetComponent<Rigidbody>();
 
        StartCoroutine(Move());
    }

    void GenerateParameters()
    {
        m_MoveSpeed = Random.Range(1f, 3f);
        // Random.Range with ints excludes the upper bound, so this gives 0 or 1, with 1 meaning
        // the tower moves up.
        m_ReverseMove = Random.Range(0, 2) == 0 ? false : true;
    }
 
    IEnumerator Move()
    {
        while(true)
        {
            // The step is scaled by Time.deltaTime because the coroutine resumes once per frame.
            if (m_ReverseMove) { m_ObjectToUse.MovePosition(m_ObjectToUse.transform.position + Vector3.up * m_MoveSpeed * Time.deltaTime); }
            else { m_ObjectToUse.MovePosition(m_ObjectToUse.transform.position + Vector3.down * m_MoveSpeed * Time.deltaTime); }
 
            // The direction flips only when the tower is past a limit while still heading toward
            // it, so it does not flip again on every frame it stays beyond the limit.
            if (m_ObjectToUse.transform.position.y <= m_MinY && !m_ReverseMove) { m_ReverseMove = true; }
            if (m_ObjectToUse.transform.position.y >= m_MaxY && m_ReverseMove) { m_ReverseMove = false; }
 
            yield return null;
        }
    }
}
