// Stand-in for UniSpline: the spline component, its iterator and easing; the spline math comes later.
using System;
using UnityEngine;

public class UniSplineComponent : MonoBehaviour
{
	public BaseSpline Spline
	{
		get { throw new NotImplementedException("UniSplineComponent.Spline"); }
	}
}

public class BaseSpline
{
	public float Length
	{
		get { throw new NotImplementedException("BaseSpline.Length"); }
	}

	public SplineIterator GetIterator()
	{
		throw new NotImplementedException("BaseSpline.GetIterator");
	}

	public class SplineIterator
	{
		public void SetTransform(Transform transform)
		{
			throw new NotImplementedException("SplineIterator.SetTransform");
		}

		public void SetOffset(float offset)
		{
			throw new NotImplementedException("SplineIterator.SetOffset");
		}

		public Vector3 GetPosition()
		{
			throw new NotImplementedException("SplineIterator.GetPosition");
		}

		public Vector3 GetTangent()
		{
			throw new NotImplementedException("SplineIterator.GetTangent");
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

	public static float EaseByType(Easing type, float start, float end, float value)
	{
		throw new NotImplementedException("Ease.EaseByType");
	}
}

public class SplineTrailRenderer : MonoBehaviour
{
}
