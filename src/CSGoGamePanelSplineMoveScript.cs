/*
 * Walks the spline once when the component starts, cloning m_LineObject under this object at each
 * m_speed step so the clones trace the curve in panel space. Each point is eased, flattened to z =
 * 0 and scaled by 320, and each clone is turned to the slope from the previous point.
 */
using UnityEngine;

/// <summary>
/// Lays the go-game panel's spline out once as a row of line segments, one per step of m_speed along
/// the spline; nothing moves after Start.
/// </summary>
public class CSGoGamePanelSplineMoveScript : MonoBehaviour
{
	public float  m_speed =1f;
	public Vector3 m_up = Vector3.up;
	public GameObject m_Attach;
	public GameObject m_LineObject;
	public SplineTrailRenderer trailReference;
	
	public UniSplineComponent m_spline;
	public float m_curspeed;
	public float m_position;
	public float m_TargetPos;
	public Ease.Easing m_easing;
	
	public BaseSpline.SplineIterator m_iter;
	public GameObject m_TargetTObject;

	void Start() {
		

		m_iter = m_spline.Spline.GetIterator();
		m_iter.SetTransform(m_Attach.transform);

		UniSplineComponent uniSpline = m_spline.GetComponent<UniSplineComponent>();
		
		float length = uniSpline.Spline.Length;
		UniSplineMove();
	}
	
	public void UniSplineMove()
	{
		UniSplineComponent uniSpline = m_spline.GetComponent<UniSplineComponent>();
		float length = uniSpline.Spline.Length;
		Vector3 Pos = Vector3.zero;
		
		GameObject PreviousLine = null;
		int run=0;


		// m_position is never reset, so it carries the progress; with length 10, m_speed 1 and a
		// start of 0 the loop visits 1 through 11, placing 11 clones.
		while (m_position <= length) {

			m_position += m_speed;

			m_iter.SetOffset(Ease.EaseByType(m_easing, 0.0f, m_spline.Spline.Length, (m_position / m_spline.Spline.Length)));
			
			Vector3 CurPos = m_iter.GetPosition();
			CurPos.z = 0f;
			// Flattening before the 320 scale keeps the 20-unit spacing test and the angle in 2D
			// panel units.
			CurPos *= 320;

			// A point under 20 units from the last one hides the previous clone, thinning crowded
			// stretches.
			if(PreviousLine != null && Vector3.Distance(Pos, CurPos) < 20)
			{
				PreviousLine.gameObject.SetActive(false);
			}

			// Atan of the slope spans plus or minus 90 degrees; a zero x step gives an infinite
			// slope and so a vertical segment. The first step measures from the origin.
			float radian = Mathf.Atan((CurPos.y - Pos.y)/(CurPos.x - Pos.x));
			float angle =  radian*180 / 3.14f;
			
			PreviousLine = (GameObject)GameObject.Instantiate(m_LineObject,Vector3.zero,Quaternion.identity);
			PreviousLine.transform.parent = gameObject.transform;
			// Offset by m_Attach's local position, the same transform the iterator was given in
			// Start.
			PreviousLine.transform.localPosition = CurPos - m_Attach.transform.localPosition;
			PreviousLine.transform.localScale = m_LineObject.transform.localScale;
			PreviousLine.transform.localEulerAngles = new Vector3(0f, 0f, angle);
			
			Pos = CurPos;
			run++;
		}
	}

    private void MoveOnFloor()
    {
        trailReference.transform.position = transform.position;
    }
}
