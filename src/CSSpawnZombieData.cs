/*
 * Describes one spawn: a zombie kind and position, plus an effect kind and position.
 */
using UnityEngine;

public class CSSpawnZombieData {
    public string m_ZombieKind;
    public Vector3 m_ZombiePos;
    public string m_EffectKind;
    public Vector3 m_EffectPos;
}
