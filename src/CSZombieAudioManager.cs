/*
 * Serves random zombie sound clips from four inspector-filled lists, one each for hurt, death,
 * attack and spawn sounds, through a static Instance that points to the most recently awakened
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

//用來管理所有喪屍音效
public class CSZombieAudioManager : MonoBehaviour
{
    #region 參數
    protected static CSZombieAudioManager s_Instance;
    public static CSZombieAudioManager Instance
    {
        get
        {
            return s_Instance;
        }
    }

    //儲存各種喪屍音效
    public List<AudioClip> m_ZombieHurtAudio = new List<AudioClip>();
    public List<AudioClip> m_ZombieDieAudio = new List<AudioClip>();
    public List<AudioClip> m_ZombieAttackAudio = new List<AudioClip>();
    public List<AudioClip> m_ZombieSpawnAudio = new List<AudioClip>();
    #endregion


    #region 方法
    void Awake()
    {
        s_Instance = this;
    }

    public AudioClip GetZombieHurtAudio()
    {
        // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // chosen. An empty list makes the indexer throw.
        return m_ZombieHurtAudio[Random.Range(0, m_ZombieHurtAudio.Count)];
    }

    public AudioClip GetZombieDieAudio()
    {
        return m_ZombieDieAudio[Random.Range(0, m_ZombieDieAudio.Count)];
    }

    public AudioClip GetZombieAttackAudio()
    {
        return m_ZombieAttackAudio[Random.Range(0, m_ZombieAttackAudio.Count)];
    }

    public AudioClip GetZombieSpawnAudio()
    {
        return m_ZombieSpawnAudio[Random.Range(0, m_ZombieSpawnAudio.Count)];
    }
    #endregion
}
