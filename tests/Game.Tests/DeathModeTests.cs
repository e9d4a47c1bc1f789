/*
 * Plays the death-mode survival level and checks what the stage manager, the game data, the level
 * and the mission managers hold after scripted fights. Each test calls Begin to sign up a guest
 * and start the level, then calls Fight. Fight advances simulated time one second at a time and
 * keeps the player alive while it kills ordinary zombies, stopping when the caller's condition
 * holds. The asserts then read singletons that the game fills as the run goes on, so the order of
 * calls within a test is the order of the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Death (live) mode: the run from block to block to its results, the kill missions, and the Fat boss of its fifth wave.
public class DeathModeTests : GameRun
{
	/// <summary>
	/// A property rather than a stored field, so each read fetches the current Instance of the
	/// stage manager.
	/// </summary>
	static CSDeathModeStageManger Stage { get { return CSDeathModeStageManger.Instance; } }

	static CSGameData Data { get { return CSGameManager.Instance.GetGameData(); } }

	static List<CSZombieBaseScript> Zombies()
	{
		// Keeps only roots that carry a zombie script and still have health above zero, so dead
		// bodies left in the scene never count toward a condition.
		return Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).Where(z => z != null && z.m_CurrentHealth > 0).ToList();
	}

	// A guest begins the survival level from the map's level panel.
	void Begin()
	{
		StartAsGuest();
		m_Session.Execute("level 410101");
		m_Session.Execute("click Level/Begin");
	}

	// A second at a time, the player (kept alive) kills every zombie but a boss with a body shot, until done.
	void Fight(Func<bool> done)
	{
		// The condition is checked before each second, so one already true runs nothing. The cap
		// of 300 simulated seconds ends an unmet condition instead of looping forever; the
		// caller's next assert then fails.
		for (int second = 0; second < 300 && !done(); second++)
		{
			// A text panel fully shown is clicked away before the second passes.
			if (m_Session.Screen(null).Contains("GameTextPanel(Clone) [panel alpha 1]"))
			{
				m_Session.Execute("click GameTextPanel(Clone)/Text");
			}
			// Health is reset every second, so attacks between resets never end the run.
			Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth = 200f;
			// Bosses are spared so that the boss test can drive its own boss. ToList fixes the set
			// before the damage is dealt.
			Zombies().Where(z => !(z is CSZombieBossBaseScript)).ToList().ForEach(z => z.Damage(9000f));
			Engine.Run(1f);
		}
	}

	[Fact]
	public void ARunGoesBlockToBlockWithGrowingWavesUntilTheLostDieSlotEndsItInTheLiveResults()
	{
		Begin();
		Assert.Equal(1, Stage.m_NowWave);
		Assert.Equal(5, Stage.GetNowModuleObj().GetComponent<CSDeathModeSpawnZombieManager>().m_ZombieCountLimit);
		Fight(() => Stage.m_NowWave == 2);

		Assert.Equal(2, Stage.GetNowBlock());
		Assert.Equal(410102, Stage.m_LevelWaveID);
		// The limit grows from 5 in the first wave to 6 in the second.
		Assert.Equal(6, Stage.GetNowModuleObj().GetComponent<CSDeathModeSpawnZombieManager>().m_ZombieCountLimit);
		Assert.InRange(Player.transform.position.z, 28f, 30f);
		int kills = Data.m_KillZombieCount;
		Assert.Equal(8, kills);

		// Normal mode gives no coins and live mode gives half the score, so the expected Coin text
		// is (int)(score * 0.5); a score of 125 shows 62.
		CSGameSetting.Instance.m_ScoreToCoinRatio_N = 0f;
		CSGameSetting.Instance.m_ScoreToCoinRatio_L = 0.5f;
		// Waits at most 60 × 5 = 300 seconds for the die slot to appear.
		for (int i = 0; i < 60 && !m_Session.Screen(null).Contains("DieSlot"); i++)
		{
			m_Session.Execute("wait 5");
		}
		m_Session.Execute("click DieSlot");
		m_Session.Execute("click BackBar/Back");
		string results = m_Session.Execute("wait 5");

		Assert.Contains("GameOverPanel", results);
		Assert.Contains("Kill \"" + Data.m_KillZombieCount + "\"", results);
		Assert.Contains("Coin \"" + (int)(Data.m_ScoreValue * 0.5f) + "\"", results);
		Assert.Equal(Data.m_KillZombieCount, CSLevelManager.Instance.GetDataByID("410101").m_TotalKillZombieCount);
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(1005).m_State);
	}

	[Fact]
	public void KillsOfEarlierRunsCountTowardTheSurvivalKillMissionAtEachHundred()
	{
		Begin();
		// 95 kills from earlier runs plus 4 in this run make 99, so the mission stays locked; the
		// fifth kill reaches 100.
		CSLevelManager.Instance.GetDataByID("410101").m_TotalKillZombieCount = 95;
		Fight(() => Data.m_KillZombieCount >= 4);
		Assert.Equal(MISSION_STATE.LOCK, CSMissionManager.Instance.GetDataByID(2001).m_State);

		Fight(() => Data.m_KillZombieCount >= 5);

		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(2001).m_State);
	}

	[Fact]
	public void TheFifthWavesFatBossShowsItsSpotsOnlyInItsStrikeLeapsBackAfterADizzySpellAndItsDeathCounts()
	{
		Begin();
		CSFatZombieBossScript boss = null;
		// The assignment inside the condition keeps the boss for the rest of the test, and the
		// wait lasts until that boss is moving.
		Fight(() => (boss = Zombies().OfType<CSFatZombieBossScript>().FirstOrDefault()) != null && boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.MOVE);
		Assert.Equal(5, Stage.m_NowWave);
		Assert.Contains("Pic <FatBoss>", m_Session.Screen("GamePlayPanel(Clone)/Boss"));
		Assert.All(boss.m_ZombieBullEye, e => Assert.False(e.m_IsActive));

		Fight(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK);
		Assert.Equal(2, boss.m_ZombieBullEye.Count(e => e.m_IsActive));
		// Both active eyes are aimed at and hit three times for 10 damage each. ToList takes the
		// set before the hits, which may turn the eyes off.
		foreach (CSZombieBossBaseScript.ZombieBullEye eye in boss.m_ZombieBullEye.Where(e => e.m_IsActive).ToList())
		{
			Look(eye.m_BullEye.transform.position);
			boss.Damage(10f);
			boss.Damage(10f);
			boss.Damage(10f);
		}
		// A tenth of a second lets the hits take effect, and the boss turns dizzy. Three seconds
		// later it leaps back.
		Engine.Run(0.1f);
		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.DIZZY, boss.m_State);
		Engine.Run(3f);
		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.JUMP_BACKWARD, boss.m_State);

		Fight(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.MOVE);
		// Checked to one decimal place: the leap has ended on the ground.
		Assert.Equal(0f, boss.transform.position.y, 1);
		Assert.All(boss.m_ZombieBullEye, e => Assert.False(e.m_IsActive));
		// At most 40 hits of 500 damage, half a second apart: 20,000 damage over 20 seconds.
		for (int i = 0; i < 40 && boss.m_CurrentHealth > 0; i++)
		{
			boss.Damage(500f);
			Engine.Run(0.5f);
		}
		Assert.Equal(1, Data.m_KillBossCount);
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(2004).m_State);
		Fight(() => Stage.m_NowWave == 6);
		Assert.Equal(410106, Stage.m_LevelWaveID);
	}
}
