// Stand-in for EasyTouch: the joystick's move events, the button, and the joystick event payload.
#pragma warning disable 0067
using UnityEngine;

public class MovingJoystick
{
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveStartHandler(MovingJoystick move);
	public delegate void JoystickMoveEndHandler(MovingJoystick move);

	public static event JoystickMoveStartHandler On_JoystickMoveStart;
	public static event JoystickMoveEndHandler On_JoystickMoveEnd;

	public bool mouseUp;
}

public class EasyButton : MonoBehaviour
{
}
