using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Battle, more: the die slot and the wave slot, the bosses, death mode and the tutorial.
public class BattleMoreTests : GameRun
{
	// A guest with the first role begins the level from the map; the command runs until the wave's banner has gone.
	string Begin(string level)
	{
		StartAsGuest();
		m_Session.Execute("click " + level + "/MapItem(Clone)");
		return m_Session.Execute("click Level/Begin");
	}

	static float Health { get { return Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth; } }

	static List<CSZombieBaseScript> Zombies()
	{
		return Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).Where(z => z != null && z.m_CurrentHealth > 0).ToList();
	}

	// Kills every zombie that shows, a second at a time, until the screen shows what is awaited.
	string KillUntil(string awaited)
	{
		for (int second = 0; second < 120 && !m_Session.Screen(null).Contains(awaited); second++)
		{
			if (m_Session.Screen(null).Contains("LaBarRoot"))
			{
				// The free spin's Start shows a moment after the slot screen.
				try
				{
					m_Session.Execute("click Start");
				}
				catch (System.ArgumentException)
				{
				}
				m_Session.Execute("wait 15");
			}
			Zombies().ForEach(z => z.Damage(100000f));
			Engine.Run(1f);
		}
		return m_Session.Screen(null);
	}

	[Fact]
	public void ADeadPlayerWhoSpinsTheDieSlotIsRevivedWithFullHealth()
	{
		Begin("400101");
		m_Session.Execute("wait 150");
		int coin = CSPlayerData.Instance.Coin;

		Assert.Contains("DieCost", m_Session.Execute("click DieSlot"));
		m_Session.Execute("click Start");
		m_Session.Execute("wait 15");
		m_Session.Execute("wait 6");

		Assert.Equal(coin - 50, CSPlayerData.Instance.Coin);
		Assert.Null(Player.m_FPCamera.GetComponent<Rigidbody>());
		Assert.False(Player.IsDead);
		Assert.True(Player.m_FPCamera.enabled);
		Assert.False(CSGameManager.s_IsPause);
		Assert.DoesNotContain("LaBarRoot", m_Session.Screen(null));
	}

	[Fact]
	public void ADeadPlayerWhoLeavesTheDieSlotUnspunGetsTheResults()
	{
		Begin("400101");
		m_Session.Execute("wait 150");
		m_Session.Execute("click DieSlot");

		m_Session.Execute("click BackBar/Back");
		string results = m_Session.Execute("wait 5");

		Assert.Contains("GameOverPanel", results);
		Assert.Contains("Return \"Return\" [button]", results);
		Assert.True(Player == null || Player.IsDead);
	}

	[Fact]
	public void AWaveWhoseRowNamesASlotGivesAFreeSpinThenTheNextWave()
	{
		Begin("400201");

		string slot = KillUntil("LaBarRoot");
		Assert.Contains("Free \"Free\"", slot);
		int coin = CSPlayerData.Instance.Coin;
		m_Session.Execute("click Start");
		m_Session.Execute("wait 15");
		string next = m_Session.Execute("wait 10");

		Assert.Equal(coin, CSPlayerData.Instance.Coin);
		Assert.DoesNotContain("LaBarRoot", next);
		Assert.Equal(2, CSStageManager.Instance.GetNowWaveNumber());
		Assert.DoesNotContain("GameOverPanel", next);
	}

	string m_BossText;

	// Plays the stage up to its boss wave (the other zombies fall as they come) until the boss has faded in.
	CSZombieBossBaseScript Boss(string level)
	{
		Begin(level);
		CSZombieBossBaseScript boss = null;
		for (int second = 0; second < 120 && (boss == null || boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.FADEIN); second++)
		{
			if (m_Session.Screen(null).Contains("LaBarRoot"))
			{
				// The free spin's Start shows a moment after the slot screen.
				try
				{
					m_Session.Execute("click Start");
				}
				catch (System.ArgumentException)
				{
				}
				m_Session.Execute("wait 15");
			}
			if (m_Session.Screen(null).Contains("GameTextPanel(Clone) [panel alpha 1]"))
			{
				m_BossText = m_Session.Screen(null);
				m_Session.Execute("click GameTextPanel(Clone)/Text");
			}
			Zombies().Where(z => !(z is CSZombieBossBaseScript)).ToList().ForEach(z => z.Damage(100000f));
			boss = Zombies().OfType<CSZombieBossBaseScript>().FirstOrDefault();
			Engine.Run(1f);
		}
		return boss;
	}

	void Until(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			Engine.Run(0.1f);
		}
	}

	[Theory]
	[InlineData("400201", "ButcherBoss")]
	[InlineData("400301", "CuteBoss")]
	[InlineData("400401", "NanaBoss")]
	public void ABossSpawnsWithItsBarAndTextAndItsDeathCountsAndClearsTheStageWithItsThirdGoalMet(string level, string id)
	{
		CSZombieBossBaseScript boss = Boss(level);

		Assert.Equal(id + "(Clone)", boss.name);
		Assert.Contains("Pic <" + id + ">", m_Session.Screen("GamePlayPanel(Clone)/Boss"));
		Assert.Matches("Words \"[^\"]+\"", m_BossText);
		Assert.Equal(CSZombieBaseScript.ZOMBIE_TYPE.BOSS, boss.m_ZombieType);
		for (int i = 0; i < 40 && boss.m_CurrentHealth > 0; i++)
		{
			Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth = 200f;
			if (boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.FAKE_DIE)
			{
				m_Session.Execute("send CuteBoss(Clone) OnChangePhaseFinish");
			}
			boss.Damage(500f);
			Engine.Run(1f);
		}
		Assert.Equal(1, CSGameManager.Instance.GetGameData().m_KillBossCount);
		Assert.Contains("GameOverPanel", KillUntil("Return"));

		// The third goal (no items, or no hit) is met: no item was used and the player took no hit.
		m_Session.Execute("wait 5");
		m_Session.Execute("click Panel/Return");
		m_Session.Execute("click " + level + "/MapItem(Clone)");
		Assert.Contains("Star <Star>", m_Session.Screen("Level/Goals/3"));
	}

	[Fact]
	public void TheButchersSpotsTakeHitsOnlyWhileItAttacksAndClearingThemDizziesIt()
	{
		CSZombieBossBaseScript boss = Boss("400201");
		Until(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.MOVE);
		Look(boss.m_ZombieBullEye[0].m_BullEye.transform.position);
		boss.Damage(10f);
		Assert.All(boss.m_ZombieBullEye, e => Assert.Equal(3, e.m_Health));

		Until(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK);
		Assert.Equal(2, boss.m_ZombieBullEye.Count(e => e.m_IsActive));
		foreach (CSZombieBossBaseScript.ZombieBullEye eye in boss.m_ZombieBullEye.Where(e => e.m_IsActive).ToList())
		{
			Look(eye.m_BullEye.transform.position + Vector3.up * 0.5f);
			boss.Damage(10f);
			Assert.Equal(3, eye.m_Health);
			Look(eye.m_BullEye.transform.position);
			boss.Damage(10f);
			Assert.Equal(2, eye.m_Health);
			boss.Damage(10f);
			boss.Damage(10f);
		}
		Engine.Run(0.1f);

		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.DIZZY, boss.m_State);
	}

	[Fact]
	public void TheCuteBossFakesItsDeathAtFourFifthsHealthAndGoesToItsSecondPhase()
	{
		CSCuteZombieBossScript boss = (CSCuteZombieBossScript)Boss("400301");

		boss.Damage(boss.m_MaxHealth * 0.1f);
		Assert.Equal(CSCuteZombieBossScript.PHASE_TYPE.PHASE_1, boss.m_PhaseType);
		boss.Damage(boss.m_MaxHealth * 0.15f);

		Assert.Equal(CSCuteZombieBossScript.PHASE_TYPE.PHASE_2, boss.m_PhaseType);
		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.FAKE_DIE, boss.m_State);
	}

	// Nana's retreat ends at random in a summons or a spew (or a chase where the way is blocked): her spots are cleared
	// again, a frame at a time, until she has summoned (after her summons' 1.5 s); then she falls.
	[Fact]
	public void NanaHitInAllItsSpotsRetreatsThenSummonsFiveMinionsOrSpews()
	{
		CSNanaZombieBossScript boss = (CSNanaZombieBossScript)Boss("400401");
		Dictionary<CSZombieBaseScript, Vector3> minions = new Dictionary<CSZombieBaseScript, Vector3>();
		for (int tries = 0; tries < 30 && minions.Count == 0; tries++)
		{
			Until(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK && boss.m_ZombieBullEye.Any(e => e.m_IsActive));
			boss.m_ZombieBullEye.ToList().ForEach(boss.RemoveBullEye);
			Engine.Run(0.02f);
			Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.HIT, boss.m_State);
			boss.gameObject.SendMessage("OnHitFinish");
			Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.RETREAT, boss.m_State);
			List<CSZombieBaseScript> before = Zombies();
			for (int i = 0; i < 1500 && boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.RETREAT; i++)
			{
				Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth = 200f;
				Engine.Run(0.02f);
			}
			if (boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK)
			{
				Assert.DoesNotContain(boss.m_ZombieBullEye, e => e.m_IsActive);
				boss.gameObject.SendMessage("OnSpew");
				Assert.True(boss.m_Spew.activeSelf);
				boss.gameObject.SendMessage("OnAttackFinish");
			}
			else if (boss.m_State != CSZombieBaseScript.ZOMBIE_STATE.MOVE)
			{
				// The summons plays its 1.5 s before the minions come.
				Engine.Run(1.4f);
				Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.SUMMON, boss.m_State);
				// Each minion comes with its effect at its place in the row before her; where each zombie first stood.
				for (int i = 0; i < 500 && Engine.Roots.Count(r => r.name == "SpawnMinionFX(Clone)") < 5; i++)
				{
					Zombies().Except(before).Where(z => !minions.ContainsKey(z)).ToList().ForEach(z => minions[z] = z.transform.position);
					Engine.Run(0.02f);
				}
				Zombies().Except(before).Where(z => !minions.ContainsKey(z)).ToList().ForEach(z => minions[z] = z.transform.position);
			}
		}

		List<GameObject> effects = Engine.Roots.Where(r => r.name == "SpawnMinionFX(Clone)").ToList();
		Assert.Equal(5, effects.Count);
		Assert.All(effects, fx => Assert.Contains(minions.Values, at => Vector3.Distance(at, fx.transform.position) < 0.1f));
		for (int i = 0; i < 100 && boss.m_CurrentHealth > 0; i++)
		{
			Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth = 200f;
			boss.Damage(500f);
			Engine.Run(0.1f);
		}
		Assert.Equal(1, CSGameManager.Instance.GetGameData().m_KillBossCount);
	}

	// A weak spot's marker, shown as the Butcher attacks, shakes about its place, then rests on it again.
	[Fact]
	public void TheButchersSpotMarkerRestsWhereItStoodAfterItsShake()
	{
		CSZombieBossBaseScript boss = Boss("400201");
		Until(() => boss.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK);
		CSBullEyeMarkScript mark = boss.m_ZombieBullEye.First(e => e.m_IsActive).m_BullEye.GetComponentInChildren<CSBullEyeMarkScript>();
		Vector3 place = mark.transform.localPosition;
		Until(() => mark.m_CanShake);
		Until(() => !mark.m_CanShake);
		Engine.Step();

		Assert.True(mark.transform.localPosition == place);
	}

	// With the joystick control, the HUD shown again after the die slot's revive takes a drag of the stick once.
	[Fact]
	public void AfterARevivalTheJoystickControlsHudTakesAStickDragOnce()
	{
		StartAsGuest();
		m_Session.Execute("click Up/Option");
		m_Session.Execute("click Control/Gun");
		m_Session.Execute("click Setting/Close");
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		m_Session.Execute("wait 150");
		m_Session.Execute("click DieSlot");
		m_Session.Execute("click Start");
		m_Session.Execute("wait 15");
		m_Session.Execute("wait 6");

		string log = Output(output => m_Session.Execute("drag EasyTouch/Move 20 0"));

		Assert.Equal(1, log.Split("OnJoystickMoveStart!!!!!!").Length - 1);
	}
}
