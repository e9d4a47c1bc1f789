// Stand-in for UniSpline: the spline component (its control points are its children, in order, in its own space), a
// Catmull-Rom curve through them measured by arc length, its iterator and the easing curves.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniSplineComponent : MonoBehaviour
{
	BaseSpline m_Spline;

	public BaseSpline Spline
	{
		get
		{
			if (m_Spline == null)
			{
				List<Vector3> points = new List<Vector3>();
				foreach (Transform child in transform)
				{
					points.Add(child.localPosition);
				}
				m_Spline = new BaseSpline(points);
			}
			return m_Spline;
		}
	}
}

public class BaseSpline
{
	const int k_Steps = 20;
	readonly List<Vector3> m_Points;
	// The curve sampled k_Steps times a segment, and the arc length up to each sample.
	readonly List<Vector3> m_Samples = new List<Vector3>();
	readonly List<float> m_Lengths = new List<float>();

	internal BaseSpline(List<Vector3> points)
	{
		m_Points = points;
		if (points.Count < 2)
		{
			Add(points.Count == 0 ? Vector3.zero : points[0]);
			return;
		}
		for (int i = 0; i < points.Count - 1; i++)
		{
			for (int k = 0; k < k_Steps; k++)
			{
				Add(At(i, k / (float)k_Steps));
			}
		}
		Add(points[points.Count - 1]);
	}

	void Add(Vector3 sample)
	{
		m_Lengths.Add(m_Samples.Count == 0 ? 0f : m_Lengths[m_Lengths.Count - 1] + Vector3.Distance(m_Samples[m_Samples.Count - 1], sample));
		m_Samples.Add(sample);
	}

	// Catmull-Rom on segment i (points i to i+1), the end points repeated.
	Vector3 At(int i, float t)
	{
		Vector3 p0 = m_Points[Math.Max(i - 1, 0)], p1 = m_Points[i], p2 = m_Points[i + 1], p3 = m_Points[Math.Min(i + 2, m_Points.Count - 1)];
		float t2 = t * t, t3 = t2 * t;
		return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
	}

	public float Length
	{
		get { return m_Lengths[m_Lengths.Count - 1]; }
	}

	public SplineIterator GetIterator()
	{
		return new SplineIterator(this);
	}

	// The point (in the spline's space) and the direction of travel at that arc length, clamped to the curve.
	internal void Sample(float offset, out Vector3 position, out Vector3 tangent)
	{
		if (m_Samples.Count < 2)
		{
			position = m_Samples[0];
			tangent = Vector3.forward;
			return;
		}
		offset = Mathf.Clamp(offset, 0f, Length);
		int i = m_Lengths.BinarySearch(offset);
		i = Math.Clamp(i < 0 ? ~i : i, 1, m_Samples.Count - 1);
		float span = m_Lengths[i] - m_Lengths[i - 1];
		float f = span > 0f ? (offset - m_Lengths[i - 1]) / span : 0f;
		position = m_Samples[i - 1] + (m_Samples[i] - m_Samples[i - 1]) * f;
		tangent = (m_Samples[i] - m_Samples[i - 1]).normalized;
	}

	public class SplineIterator
	{
		readonly BaseSpline m_Spline;
		Transform m_Transform;
		float m_Offset;

		internal SplineIterator(BaseSpline spline)
		{
			m_Spline = spline;
		}

		// Positions come out in the space this transform places the spline in (world space).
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
			Vector3 position, tangent;
			m_Spline.Sample(m_Offset, out position, out tangent);
			return m_Transform == null ? position : m_Transform.position + m_Transform.rotation * Vector3.Scale(m_Transform.lossyScale, position);
		}

		public Vector3 GetTangent()
		{
			Vector3 position, tangent;
			m_Spline.Sample(m_Offset, out position, out tangent);
			return m_Transform == null ? tangent : (m_Transform.rotation * Vector3.Scale(m_Transform.lossyScale, tangent)).normalized;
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

	// From start to end as value goes from 0 to 1, along the curve.
	public static float EaseByType(Easing type, float start, float end, float value)
	{
		float f;
		switch (type)
		{
			case Easing.EaseInQuad: f = value * value; break;
			case Easing.EaseOutQuad: f = -value * (value - 2f); break;
			case Easing.EaseInOutQuad: f = value < 0.5f ? 2f * value * value : -1f + (4f - 2f * value) * value; break;
			case Easing.EaseInSine: f = 1f - (float)Math.Cos(value * Math.PI / 2); break;
			case Easing.EaseOutSine: f = (float)Math.Sin(value * Math.PI / 2); break;
			case Easing.EaseInOutSine: f = -0.5f * ((float)Math.Cos(Math.PI * value) - 1f); break;
			default: f = value; break;
		}
		return start + (end - start) * f;
	}
}

public class SplineTrailRenderer : MonoBehaviour
{
}
