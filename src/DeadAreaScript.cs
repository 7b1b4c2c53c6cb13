/*
 * Ends the game when the player touches this area: it freezes the player's rigidbody and reports
 * the loss once, then ignores further contacts until an extra life resets it.
 */
using UnityEngine;

public class DeadAreaScript : MonoBehaviour
{
    /// <summary>
    /// Guards against reporting several losses from repeated contacts.
    /// </summary>
    private bool m_IsGameLose;

    private void Start()
    {
        GameController.Instance.Action_ExtraLife += ExtraLife;
    }

    private void OnDestroy()
    {
        GameController.Instance.Action_ExtraLife -= ExtraLife;
    }

    private void ExtraLife()
    {
        m_IsGameLose = false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        PlayerController tempCollision = collision.gameObject.GetComponent<PlayerController>();

        if (tempCollision != null && !m_IsGameLose)
        {
            m_IsGameLose = true;
            tempCollision.GetComponent<Rigidbody>().isKinematic = true;
            GameController.Instance.GameLose();
        }
    }
}
