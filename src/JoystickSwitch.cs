/*
 * Makes the child joystick's vertical speed positive at start; for example, a speed of (5, -3)
 * becomes (5, 3), and x is kept.
 */
using UnityEngine;
public class JoystickSwitch : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        var easyJoystick = GetComponentInChildren<EasyJoystick>();
        if (easyJoystick && easyJoystick.speed.y < 0)
        {
            easyJoystick.speed = new Vector2(easyJoystick.speed.x, -easyJoystick.speed.y);
        }

    }

}
