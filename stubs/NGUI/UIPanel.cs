// Stand-in for NGUI's panel: alpha and clip region are kept as set.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;
	float m_Alpha = 1f;

	public override float alpha
	{
		get { return m_Alpha; }
		set { m_Alpha = Mathf.Clamp01(value); }
	}

	public Vector4 clipRange
	{
		get { return baseClipRegion; }
		set { baseClipRegion = value; }
	}

	public float width
	{
		get { return baseClipRegion.z; }
	}
}
