/*
 * Spawns m_CockroachesCount cockroaches, one per frame from Start. Each runs on a random spline
 * taken from this object's direct children in Awake. SpawnCockroaches also reuses a cockroach that
 * finished its path: given an existing object, it skips instantiation, picks a new spline and
 * restarts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSDynamicEventsScript : MonoBehaviour {

    private List<UniSplineComponent> m_CockroachesSpline = new List<UniSplineComponent>();

    public int m_CockroachesCount;

    public GameObject m_Cockroaches;

    void Awake()
    {
        int _ChildCount = transform.childCount;

        if(_ChildCount == 0)
            return;

        for(int y=0;y<_ChildCount;y++)
        {
            UniSplineComponent _Spline = transform.GetChild(y).GetComponent<UniSplineComponent>();

            if (_Spline == null)
                continue;

            m_CockroachesSpline.Add(_Spline);
        }
    }

    void Start()
    {
        StartCoroutine("BeginSpawnCockroaches");
    }

    IEnumerator BeginSpawnCockroaches()
    {
        for (int i = 0; i < m_CockroachesCount; i++)
        {
            SpawnCockroaches(null);
            yield return null;
        }
    }

    public void SpawnCockroaches(GameObject _Cockroaches)
    {
        if(_Cockroaches == null)
        {
            _Cockroaches = Instantiate(m_Cockroaches) as GameObject;
            _Cockroaches.transform.parent = this.transform;
        }

        CSCockroachesScript _CockroachesScript = _Cockroaches.GetComponent<CSCockroachesScript>();
        // Integer Random.Range excludes its maximum, so the index covers every collected spline.
        // At least one spline child is needed.
        _CockroachesScript.m_spline = m_CockroachesSpline[Random.Range(0, m_CockroachesSpline.Count)];
        _CockroachesScript.m_DynamicEvents = this;
        _CockroachesScript.Go();
    }
}
