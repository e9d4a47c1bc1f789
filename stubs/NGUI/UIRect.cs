// Stand-in for NGUI: widgets and panels keep what is set on them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UIWidgetContainer : MonoBehaviour
{
}
