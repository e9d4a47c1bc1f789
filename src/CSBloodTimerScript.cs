/*
 * Destroys its blood effect once m_Interval seconds have passed since Awake, first releasing its
 * slot in CSBloodManager's live count.
 */
using UnityEngine;

public class CSBloodTimerScript : MonoBehaviour {

    public float m_Interval = 1.0f;
    private float m_DestroyTime;

    void Awake () {

        m_DestroyTime = Time.time + m_Interval;
	}
	
	void Update () {        

        if(Time.time > m_DestroyTime)
        {
            CSBloodManager.Instance.SubBloodCount();
            Destroy(gameObject);
        }
	}

}
