// Stand-in for NGUI's layout and input pieces: anchors, grids, scroll views and the UI camera's touch state.
using System;
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UIGrid : UIWidgetContainer
{
	public void Reposition()
	{
		throw new NotImplementedException("UIGrid.Reposition");
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition()
	{
		throw new NotImplementedException("UIScrollView.ResetPosition");
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition;
}
