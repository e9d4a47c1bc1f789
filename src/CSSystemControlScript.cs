using UnityEngine;

public class CSSystemControlScript : MonoBehaviour {

    public int m_GCFrequence = 60;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Every 60 frames by default; must be above zero.
        if (Time.frameCount % m_GCFrequence == 0)
        {
            System.GC.Collect();
        }
	}
}
