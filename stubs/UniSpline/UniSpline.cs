// Stand-in for UniSpline: the spline component, its iterator and easing. The spline is a Catmull-Rom curve through
// the component's children (its control points, in order), measured by length; an iterator's offset is a distance
// along it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniSplineComponent : MonoBehaviour
{
	public BaseSpline Spline
	{
		get { return new BaseSpline(this); }
	}
}

public class BaseSpline
{
	private const int k_Samples = 16;
	// Points along the curve in the component's local space, and the length up to each.
	private readonly List<Vector3> m_Points = new List<Vector3>();
	private readonly List<float> m_Lengths = new List<float>();

	internal BaseSpline(UniSplineComponent component)
	{
		List<Vector3> nodes = new List<Vector3>();
		foreach (Transform child in component.transform)
		{
			nodes.Add(child.localPosition);
		}
		for (int i = 0; i + 1 < nodes.Count; i++)
		{
			Vector3 p0 = nodes[Math.Max(i - 1, 0)], p1 = nodes[i], p2 = nodes[i + 1], p3 = nodes[Math.Min(i + 2, nodes.Count - 1)];
			for (int s = i == 0 ? 0 : 1; s <= k_Samples; s++)
			{
				float t = (float)s / k_Samples;
				Add((p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (t * t) + (p1 * 3f - p0 - p2 * 3f + p3) * (t * t * t)) * 0.5f);
			}
		}
		if (nodes.Count == 1)
		{
			Add(nodes[0]);
		}
	}

	private void Add(Vector3 point)
	{
		m_Lengths.Add(m_Points.Count == 0 ? 0f : m_Lengths[m_Lengths.Count - 1] + Vector3.Distance(m_Points[m_Points.Count - 1], point));
		m_Points.Add(point);
	}

	public float Length
	{
		get { return m_Lengths.Count == 0 ? 0f : m_Lengths[m_Lengths.Count - 1]; }
	}

	public SplineIterator GetIterator()
	{
		return new SplineIterator(this);
	}

	// The local point at a distance along the curve (clamped to its ends), and the way the curve goes there.
	private void At(float offset, out Vector3 point, out Vector3 tangent)
	{
		point = Vector3.zero;
		tangent = Vector3.forward;
		if (m_Points.Count == 0)
		{
			return;
		}
		offset = Mathf.Clamp(offset, 0f, Length);
		int i = 1;
		while (i < m_Points.Count - 1 && m_Lengths[i] < offset)
		{
			i++;
		}
		if (m_Points.Count == 1)
		{
			point = m_Points[0];
			return;
		}
		float piece = m_Lengths[i] - m_Lengths[i - 1];
		float t = piece > 0f ? (offset - m_Lengths[i - 1]) / piece : 0f;
		point = m_Points[i - 1] + (m_Points[i] - m_Points[i - 1]) * t;
		tangent = (m_Points[i] - m_Points[i - 1]).normalized;
	}

	public class SplineIterator
	{
		private readonly BaseSpline m_Spline;
		private Transform m_Transform;
		private float m_Offset;

		internal SplineIterator(BaseSpline spline)
		{
			m_Spline = spline;
		}

		// The transform the spline's points are relative to; without one they are world points.
		public void SetTransform(Transform transform)
		{
			m_Transform = transform;
		}

		public void SetOffset(float offset)
		{
			m_Offset = offset;
		}

		public Vector3 GetPosition()
		{
			Vector3 point, tangent;
			m_Spline.At(m_Offset, out point, out tangent);
			return m_Transform == null ? point : m_Transform.localToWorldMatrix.MultiplyPoint3x4(point);
		}

		public Vector3 GetTangent()
		{
			Vector3 point, tangent;
			m_Spline.At(m_Offset, out point, out tangent);
			return m_Transform == null ? tangent : m_Transform.rotation * tangent;
		}
	}
}

public class Ease
{
	public enum Easing
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInSine,
		EaseOutSine,
		EaseInOutSine
	}

	// From start to end as value goes from 0 to 1, along the easing curve.
	public static float EaseByType(Easing type, float start, float end, float value)
	{
		float t = value;
		switch (type)
		{
			case Easing.EaseInQuad:
				t = value * value;
				break;
			case Easing.EaseOutQuad:
				t = value * (2f - value);
				break;
			case Easing.EaseInOutQuad:
				t = value < 0.5f ? 2f * value * value : -1f + (4f - 2f * value) * value;
				break;
			case Easing.EaseInSine:
				t = 1f - (float)Math.Cos(value * Math.PI / 2);
				break;
			case Easing.EaseOutSine:
				t = (float)Math.Sin(value * Math.PI / 2);
				break;
			case Easing.EaseInOutSine:
				t = (1f - (float)Math.Cos(value * Math.PI)) / 2f;
				break;
		}
		return start + (end - start) * t;
	}
}

public class SplineTrailRenderer : MonoBehaviour
{
}
