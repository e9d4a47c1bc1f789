// Stand-in for EasyTouch: the joystick's move events, the button, and the joystick event payload. A touch drag on the
// joystick moves it: its first move raises On_JoystickMoveStart, letting go after moving raises On_JoystickMoveEnd.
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
	bool m_Moving;

	void OnDrag(Vector2 delta)
	{
		if (!m_Moving)
		{
			m_Moving = true;
			if (On_JoystickMoveStart != null)
			{
				On_JoystickMoveStart(new MovingJoystick());
			}
		}
	}

	void OnPress(bool pressed)
	{
		if (!pressed && m_Moving)
		{
			m_Moving = false;
			if (On_JoystickMoveEnd != null)
			{
				On_JoystickMoveEnd(new MovingJoystick());
			}
		}
	}
}

public class EasyButton : MonoBehaviour
{
}
