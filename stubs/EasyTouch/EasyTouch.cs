// Stand-in for the EasyTouch plug-in's joystick and button: the host holds the stick or presses the button.
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);
    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;

    public Vector2 speed;
    public Transform XAxisTransform;
    public Transform YAxisTransform;
    public bool enable = true;
    public bool isActivated = true;
    internal bool held;
    internal Vector2 axis;

    static EasyJoystick()
    {
        Host.OnReset += () => { On_JoystickMove = null; On_JoystickMoveEnd = null; };
    }

    MovingJoystick Move()
    {
        return new MovingJoystick { joystickName = name, joystickAxis = axis };
    }

    /// <summary>
    /// Moves only while the host holds it through Host.HoldJoystick and reads no touch input,
    /// unlike the plug-in's joystick, which follows the player's touch.
    /// </summary>
    void Update()
    {
        if (!held || !enable || !isActivated)
            return;
        float dt = Time.deltaTime;
        if (XAxisTransform != null)
            XAxisTransform.Rotate(Vector3.up * (axis.x * speed.x * dt));
        if (YAxisTransform != null)
            YAxisTransform.position = YAxisTransform.position + YAxisTransform.forward * (axis.y * speed.y * dt);
        if (On_JoystickMove != null)
            On_JoystickMove(Move());
    }

    internal void Release()
    {
        held = false;
        axis = default(Vector2);
        if (On_JoystickMoveEnd != null)
            On_JoystickMoveEnd(Move());
    }
}

public class EasyButton : MonoBehaviour
{
    public GameObject receiverGameObject;
}

namespace UnityEngine
{
    public static partial class Host
    {
        public static void HoldJoystick(EasyJoystick j, Vector2 axis)
        {
            j.held = true;
            j.axis = axis;
        }

        public static void ReleaseJoystick(EasyJoystick j)
        {
            if (j.held)
                j.Release();
        }

        public static void PressButton(EasyButton b)
        {
            if (b.receiverGameObject != null)
                b.receiverGameObject.SendMessage("Disembark");
        }
    }
}
