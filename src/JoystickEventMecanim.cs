/*
 * Drives the pet's Animator from EasyJoystick events and from action calls. The stick's y axis
 * sets move_speed, releasing Move_Turn_Joystick returns to idle, and the jump, scratch, eat, sleep
 * and paw calls set bools or triggers. Handlers are attached on enable and detached on disable and
 * destroy. SwitchOnObject and JumpAt push the RigidbodyFPSController instead and return a number.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickEventMecanim : MonoBehaviour
{
    Transform pet;
    bool IsJumping;
    public Animator PetAnimator;
    // Use this for initialization
    void Start()
    {
        // The animator is looked up on the pet player's children in Start, overwriting any
        // inspector value, so Game.Instance must exist by then.
        PetAnimator = Game.Instance.PetPlayer.GetComponentInChildren<Animator>();
    }

    void OnEnable()
    {
        EasyJoystick.On_JoystickMove += On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd += On_JoystickMoveEnd;
    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }

    void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= On_JoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= On_JoystickMoveEnd;
    }

    void On_JoystickMoveEnd(MovingJoystick move)
    {
        // Only this stick's release forces idle, while a move from any stick sets move_speed.
        if (move.joystickName == "Move_Turn_Joystick")
        {
            AnimIdle();

        }
    }

    void On_JoystickMove(MovingJoystick move)
    {
        // While a jump is marked, stick input leaves move_speed unchanged.
        if (!IsJumping && PetAnimator != null)
        {
            PetAnimator.SetFloat("move_speed", move.joystickAxis.y );
        }

    }

    public void AnimIdle()
    {
        if (PetAnimator == null)
        {
            return;
        }
        PetAnimator.SetFloat("move_speed", 0);
        PetAnimator.SetTrigger("trigger_idle");

    }

    public void HandleJump()
    {
        if (PetAnimator == null)
        {
            return;
        }
        PetAnimator.SetBool("jumping", true);
        // IsJumping becomes true 0.1 seconds later, so stick input still drives speed during that
        // moment.
        Invoke("StartJumping", 0.1f);
    }

    void StartJumping()
    {
        IsJumping = true;
    }

    public void StopJump()
    {
        if (PetAnimator == null)
        {
            return;
        }
        PetAnimator.SetBool("jumping", false);
        // A StopJump inside the 0.1 s window cancels StartJumping, so no jump is left marked.
        CancelInvoke("StartJumping");
        // Idle is only forced when StartJumping has already run.
        if (IsJumping)
        {
            AnimIdle();
            IsJumping = false;
        }

    }

    public void Scratch(GameObject CurrentActionObject)
    {
        if (PetAnimator == null)
        {
            return;
        }
        // The pet turns toward the object only around the vertical axis, because the target takes
        // the pet's own y.
        transform.LookAt(new Vector3(CurrentActionObject.transform.position.x, transform.position.y, CurrentActionObject.transform.position.z));

        PetAnimator.SetTrigger("trigger_scratch");
    }
    public void EatDrink(GameObject currentActionObject)
    {
        if (PetAnimator == null)
        {
            return;
        }
        transform.LookAt(new Vector3(currentActionObject.transform.position.x, transform.position.y, currentActionObject.transform.position.z));
        PetAnimator.SetTrigger("trigger_eat");

    }
    public void Sleep(GameObject currentActionObject)
    {
        if (PetAnimator == null)
        {
            return;
        }
        PetAnimator.SetTrigger("trigger_sleep");
    }
    /// <summary>
    /// Launches a jump at speed 20 and returns 1, whereas JumpAt uses speed 40 and returns 2.
    /// </summary>
    public float SwitchOnObject(GameObject currentActionObject)
    {
        GetComponent<RigidbodyFPSController>().JumpWithSpeed(20f);
        return 1f;

    }

    public void HitWithPaw(GameObject currentActionObject = null)
    {
        if (PetAnimator == null)
        {
            return;
        }
        PetAnimator.SetTrigger("trigger_punch");
    }
    public float JumpAt(GameObject currentActionObject)
    {
        GetComponent<RigidbodyFPSController>().JumpWithSpeed(40f);

        return 2f;
    }
}
