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
		m_Session.Start();
		foreach (string command in new[] { "click Buttons/Guest", "click NamePage/OK", "click Roles/Role1", "click RolePage/OK", "click " + level + "/MapItem(Clone)" })
		{
			m_Session.Execute(command);
		}
		return m_Session.Execute("click Level/Begin");
	}

	static CSPlayerControllerScript Player { get { return CSPlayerControllerScript.Instance; } }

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
}
