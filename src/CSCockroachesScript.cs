/*
 * Moves one cockroach along a spline. Go places it at the spline's start, and the first call waits
 * 1 to 6 seconds before Update starts advancing it by m_speed units per second. When it reaches
 * the spline's length, it hands itself back to CSDynamicEventsScript, which gives it a new spline
 * and calls Go again.
 */
using UnityEngine;

public class CSCockroachesScript : MonoBehaviour {
 
    public UniSplineComponent m_spline;
    public float m_position;
    public float m_speed = 1.0f;
    public UnityEngine.Vector3 m_up = UnityEngine.Vector3.up;
    public Ease.Easing m_easing;
    public BaseSpline.SplineIterator m_iter;
    public BaseSpline.SplineIterator m_Targetiter;

    private bool m_Go = false;

    public CSDynamicEventsScript m_DynamicEvents;

    public void Go()
    {
        m_position = 0.0f;
        transform.localEulerAngles = new Vector3(90.0f, 0.0f, 0.0f);
        m_iter = m_spline.Spline.GetIterator();
        m_iter.SetTransform(m_spline.transform);

        m_speed = Random.Range(1, 2);

        Invoke("CockroachesGo", Random.Range(1.0f, 6.0f));
    }

    void CockroachesGo()
    {
        m_Go = true;
    }

    void Update()
    {
        if(m_Go)
        {
            m_position += m_speed * Time.deltaTime;

            // The offset is the eased fraction of distance covered, mapped back onto the range 0
            // to Length.
            m_iter.SetOffset(Ease.EaseByType(m_easing,
                0.0f, m_spline.Spline.Length, m_position / m_spline.Spline.Length));

            transform.position = m_iter.GetPosition();
            // The tangent faces the cockroach along its path, with m_up as the roll reference.
            transform.rotation = Quaternion.LookRotation(m_iter.GetTangent(), m_up);

            if(m_position >= m_spline.Spline.Length)
            {
                if(m_DynamicEvents != null)
                {
                    m_DynamicEvents.SpawnCockroaches(gameObject);
                }
            }
        }
    }
}
