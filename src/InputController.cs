/*
 * Turns Space key presses and the first touch into jump-start and jump-end events, only while
 * GameController reports the play state. Listeners subscribe to Action_JumpStart and
 * Action_JumpEnd; in any other state nothing is raised.
 */
using System;
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static InputController Instanse;
    public event Action Action_JumpStart;
    public event Action Action_JumpEnd;

    private void Awake()
    {
        // A later instance keeps running but does not replace the shared reference.
        if (!Instanse)
        {
            Instanse = this;
        }
    }

    private void Update()
    {
        // A release that comes after the state has left play is dropped, so a listener can see a
        // start with no matching end.
        if (GameController.Instance.GetGameState != GameController.GameStates.play)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            JumpStart();
        }

        // Keyboard and touch are checked independently, so both can raise events in the same
        // frame.
        if (Input.GetKeyUp(KeyCode.Space))
        {
            JumpEnd();
        }
        // Only the first touch counts; a cancelled touch ends the jump as a release does.
        if (Input.touchCount > 0)
        {
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:

                    JumpStart();
                    break;
                case TouchPhase.Canceled:
                case TouchPhase.Ended:
                    JumpEnd();
                    break;

            }
        }
    }

    private void JumpStart()
    {
        if (Action_JumpStart != null)
        {
            Action_JumpStart();
        }
    }

    private void JumpEnd()
    {
        if (Action_JumpEnd != null)
        {
            Action_JumpEnd();
        }
    }

}
