/*
 * Serializable per-level zombie settings: the zombie kinds that appear, their spawn points, and
 * five float adjustments named for HP, movement, speed, attack and defence.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CSLevelZombieData
{
    public List<string> m_ZombieKind = new List<string>();
    public List<GameObject> m_ZombieSpawnPoint = new List<GameObject>();

    public float m_Addition_HP;
    public float m_Addition_Move;
    public float m_Addition_Speed;
    public float m_Addition_ATK;
    public float m_Addition_DEF;
}
