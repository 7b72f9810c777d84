// Stand-in for the EasyTouch asset's joystick event data (not the asset itself).
using UnityEngine;

public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
}
