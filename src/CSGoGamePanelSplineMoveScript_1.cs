/*
 * Samples the spline once at start in steps of m_speed and writes each point, with z set to 0, as
 * a vertex of a LineRenderer 0.05 wide. Start derives steps from the spline length before
 * UniSplineMove sizes the renderer to steps + 1 vertices.
 */
using UnityEngine;

public class CSGoGamePanelSplineMoveScript_1 : MonoBehaviour
{
	public float  m_speed =1f;
	public Vector3 m_up = Vector3.up;
	public SplineTrailRenderer trailReference;
	
	public UniSplineComponent m_spline;
	public float m_curspeed;
	public float m_position;
	public float m_TargetPos;
	public Ease.Easing m_easing;
	
	public BaseSpline.SplineIterator m_iter;
	public LineRenderer m_LineRenderer;
	public int steps = 1000;
	
	void Start() {
		
		m_iter = m_spline.Spline.GetIterator();
		m_iter.SetTransform(m_spline.transform);
		
		UniSplineComponent uniSpline = m_spline.GetComponent<UniSplineComponent>();
		float length = uniSpline.Spline.Length;
		// With length 10.5 and m_speed 1, steps is 10, giving 11 vertices; the loop visits
		// m_position 1 through 11 and writes indices 0 to 10.
		steps = (int)(length/m_speed);
		UniSplineMove();
	}
	
	public void UniSplineMove()
	{
		UniSplineComponent uniSpline = m_spline.GetComponent<UniSplineComponent>();
		float length = uniSpline.Spline.Length;
		
		
		m_LineRenderer.SetVertexCount(steps+1);
		m_LineRenderer.SetWidth(0.05f,0.05f);

		int run=0;

		while (m_position <= length) {

			m_position += m_speed;
			
			m_iter.SetOffset(Ease.EaseByType(m_easing, 0.0f, m_spline.Spline.Length, (m_position / m_spline.Spline.Length)));
			
			Vector3 CurPos = m_iter.GetPosition();
			m_LineRenderer.SetPosition(run,new Vector3(CurPos.x,CurPos.y,0));
			run ++;
		}
	}

    private void MoveOnFloor()
    {
        trailReference.transform.position = transform.position;
    }
}
