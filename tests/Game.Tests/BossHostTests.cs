using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The bosses as a player fights them from the start.
public class BossHostTests : GameRun
{
	// Stage 2 is played to its Butcher (the other zombies fall as they come, the player is kept alive); for a minute
	// of its side-steps it keeps within the player's invisible walls, in front of the player.
	[Fact]
	public void TheButchersSideStepTurnsBackAtThePlayersInvisibleWalls()
	{
		StartAsGuest();
		m_Session.Execute("click 400201/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		CSPlayerControllerScript player = CSPlayerControllerScript.Instance;
		CSButcherZombieBossScript boss = null;
		double widest = 0;
		for (int second = 0, watched = 0; second < 200 && watched < 60; second++)
		{
			if (m_Session.Screen(null).Contains("LaBarRoot"))
			{
				m_Session.Execute("wait 2");
				m_Session.Execute("click Start");
				m_Session.Execute("wait 15");
			}
			if (m_Session.Screen(null).Contains("GameTextPanel(Clone) [panel alpha 1]"))
			{
				m_Session.Execute("click GameTextPanel(Clone)/Text");
			}
			player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth = 200f;
			foreach (CSZombieBaseScript zombie in Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).Where(z => z != null && z.m_CurrentHealth > 0 && !(z is CSButcherZombieBossScript)).ToList())
			{
				zombie.Damage(100000f);
			}
			boss = boss ?? Engine.Roots.Select(r => r.GetComponent<CSButcherZombieBossScript>()).FirstOrDefault(b => b != null);
			if (boss != null && boss.m_State != CSZombieBaseScript.ZOMBIE_STATE.FADEIN)
			{
				Vector3 to = boss.transform.position - player.transform.position;
				widest = Math.Max(widest, Math.Abs(Math.Atan2(to.x, to.z) * 180 / Math.PI - player.m_FPCamera.BaseYaw));
				watched++;
			}
			Engine.Run(1f);
		}

		Assert.NotNull(boss);
		Assert.InRange(widest, 0, 80);
	}
}
