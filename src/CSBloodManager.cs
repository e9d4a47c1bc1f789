/*
 * Caps how many blood-effect prefabs are live per scene: GetDustBloodPrefab counts one up per
 * prefab it hands out, and SubBloodCount, called when a blood timer destroys its effect, counts
 * one down.
 */
using UnityEngine;

public class CSBloodManager : MonoBehaviour {

    protected static CSBloodManager s_Instance;
    public GameObject[] m_DustBloodPrefab;

    public int m_NowSceneBloodCountLimit = 5;
    private int m_NowSceneBloodCount = 0;

    public static CSBloodManager Instance {
        get {
            if (s_Instance == null)
            {
                GameObject _GameObject = new GameObject("CSBloodManager");
                // AddComponent runs Awake at once, which sets s_Instance, so the getter does not
                // return null.
                _GameObject.AddComponent<CSBloodManager>();
                Debug.Log("add GameObject");
            }
            return s_Instance;
        }
    }

    public GameObject GetDustBloodPrefab() {
        if (m_NowSceneBloodCount == m_NowSceneBloodCountLimit)
            return null;

        m_NowSceneBloodCount++;

        return m_DustBloodPrefab[Mathf.FloorToInt(Random.Range(0.0f, m_DustBloodPrefab.Length - 0.1f))];
    }

    public void SubBloodCount() {
        m_NowSceneBloodCount--;
    }

    void Awake() {
        s_Instance = this; 
    }
}
