// Stand-in for NGUI's layout and input pieces: anchors, grids that lay out their children, scroll views that reset, and the UI camera's touch state.
using System.Collections.Generic;
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;
	public bool sorted;
	public bool hideInactive = true;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			Reposition();
		}
	}

	// Children in rows (Horizontal) or columns (Vertical) of maxPerLine cells (0: one line), right and down from the origin.
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeInHierarchy)
			{
				children.Add(child);
			}
		}
		if (sorted)
		{
			children.Sort(CompareNames);
		}
		int index = 0;
		int line = 0;
		foreach (Transform child in children)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * index, 0f - cellHeight * line, z) : new Vector3(cellWidth * line, 0f - cellHeight * index, z);
			if (++index >= maxPerLine && maxPerLine > 0)
			{
				index = 0;
				line++;
			}
		}
	}

	static int CompareNames(Transform a, Transform b)
	{
		return string.CompareOrdinal(a.name, b.name);
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 m_StartPosition;
	bool m_HasStart;

	void Awake()
	{
		Remember();
	}

	void Remember()
	{
		m_StartPosition = transform.localPosition;
		m_HasStart = true;
	}

	// Back to the position it had when it woke, the panel's clipping unshifted.
	public void ResetPosition()
	{
		if (!m_HasStart)
		{
			Remember();
		}
		transform.localPosition = m_StartPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = Vector2.zero;
		}
	}
}

public class UICamera : MonoBehaviour
{
	static Camera s_CurrentCamera;

	// The camera of the touch being handled; else the camera of a UICamera in the scene, else the main camera.
	public static Camera currentCamera
	{
		get
		{
			if (s_CurrentCamera != null)
			{
				return s_CurrentCamera;
			}
			foreach (GameObject root in GameObject.s_Roots.ToArray())
			{
				foreach (UICamera ui in root.GetComponentsInChildren<UICamera>())
				{
					Camera camera = ui.GetComponent<Camera>();
					if (camera != null && ui.enabled)
					{
						return camera;
					}
				}
			}
			return Camera.main;
		}
		internal set { s_CurrentCamera = value; }
	}

	public static int currentTouchID { get; internal set; } = -1;
	public static Vector2 lastTouchPosition { get; internal set; }
}

// NGUI's text input: while selected its label shows the typed text and a caret; Enter sends
// functionName to eventReceiver, then the caret goes.
public class UIInput : MonoBehaviour
{
	const string Caret = "|";
	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	internal void Type(string text)
	{
		label.text = text + Caret;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, text, SendMessageOptions.DontRequireReceiver);
		}
		if (label.text == text + Caret)
		{
			label.text = text;
		}
	}
}
