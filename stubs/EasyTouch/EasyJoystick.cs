// Stand-in for the EasyTouch asset's on-screen joystick (not the asset itself): while it is moved
// it raises On_JoystickMove every frame with its axis, and On_JoystickMoveEnd once when let go.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);

    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveHandler On_JoystickMoveEnd;

    public bool enable = true;
    Vector2 axis;
    bool moving;

    /// <summary>
    /// The thumb held at an axis value (each part from -1 to 1).
    /// </summary>
    public void Move(Vector2 value)
    {
        axis = value;
        moving = true;
    }

    public void End()
    {
        moving = false;
        axis = new Vector2(0, 0);
        if (enable && On_JoystickMoveEnd != null)
        {
            On_JoystickMoveEnd(new MovingJoystick { joystickName = name, joystickAxis = axis });
        }
    }

    void Update()
    {
        if (moving && enable && On_JoystickMove != null)
        {
            On_JoystickMove(new MovingJoystick { joystickName = name, joystickAxis = axis });
        }
    }
}
