/*
 * Plain container for one game's statistics and event flags. m_GameLevel is static and holds the
 * level ID that the stage chooser looks up.
 */
using UnityEngine;

public class CSGameData
{
    public int m_ScoreValue;

    public int m_KillZombieCount;

    public int m_ShootHeadCount;
    public int m_ShootZombieCount;
    public int m_ShootBulletCount;

    public int m_WaveCount;
    public float m_Accuracy;
    public float m_EndHealth;

    public int m_BoomZombieCount;

    public int m_KillBossCount;

    public int m_KillEatingBaitZombieCount;

    public int m_ChainsawZombieCount;

    public bool m_HaveUnderAttack;
    public bool m_HaveUseTools;
	public bool m_HaveUseBait;

    public static string m_GameLevel;
}
