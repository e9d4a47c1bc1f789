using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// Online battles against the stand-in server: a finished level kept on the server, and PvP.
[Collection("Server")]
public class PvpTests : GameRun
{
	readonly Session m_Online = new Session("online");

	// The nearest living zombie standing at the player, or none.
	static CSZombieBaseScript Attacker()
	{
		return Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>())
			.Where(z => z != null && z.m_CurrentHealth > 0 && (z.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK || z.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK_AWAIT))
			.OrderBy(z => Math.Abs(z.transform.position.x - Player.transform.position.x)).FirstOrDefault();
	}

	// A drag over the view turns it to that height of the zombie.
	void Aim(CSZombieBaseScript zombie, float height)
	{
		Aim(m_Online, zombie.transform.position + new Vector3(0f, height, 0f));
	}

	// Once the zombies stand at the player, a pistol shot hits one, then the chainsaw's held fire
	// takes them until the screen shows what ends the battle.
	string FightUntil(string end)
	{
		for (int i = 0; i < 10 && Attacker() == null; i++)
		{
			m_Online.Execute("wait 1");
		}
		Aim(Attacker(), 0.8f);
		m_Online.Execute("click Fire");
		m_Online.Execute("click GamePlayPanel(Clone)/Right");
		m_Online.Execute("click GamePlayPanel(Clone)/Right");
		m_Online.Execute("press Fire");
		for (int i = 0; i < 300 && !m_Online.Screen(null).Contains(end); i++)
		{
			CSZombieBaseScript attacker = Attacker();
			if (attacker != null)
			{
				Aim(attacker, 1.2f);
			}
			else
			{
				m_Online.Execute("wait 1");
			}
		}
		return m_Online.Execute("wait 5");
	}

	[Fact]
	public void AFinishedLevelIsKeptOnTheServerAndShowsAfterARestart()
	{
		CreateGuest(m_Online, null, "Role1");
		m_Online.Execute("click 400101/MapItem(Clone)");
		m_Online.Execute("click Level/Begin");
		Assert.Contains("Star1 <Star>\n", FightUntil("GameOverPanel"));
		int score = CSGameManager.Instance.GetGameData().m_ScoreValue;
		m_Online.Execute("click Panel/Return");

		Session again = new Session("online");
		again.Start();
		again.Execute("click Buttons/Login");
		again.Execute("click 400101/MapItem(Clone)");

		Assert.Equal(score, CSLevelManager.Instance.GetDataByID("400101").m_Score);
		// The server keeps the highest goal met (the accuracy, second), which the game reads as every goal up to it.
		Assert.Equal(2, again.Screen("Level/Goals").Split("Star <Star>").Length - 1);
	}

	// Facebook users of this run only, signed in from the login screen to the map.
	static void SignIn(Session session, string user)
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER", user);
		SignUp(session, "Facebook", null, "Role1");
	}

	[Fact]
	public void AFriendWhoClearedALevelShowsOnItsMapItem()
	{
		string bob = DateTime.UtcNow.Ticks.ToString(), alice = (DateTime.UtcNow.Ticks + 1).ToString();
		try
		{
			SignIn(m_Online, bob + ":Bob," + alice + ":Alice");
			m_Online.Execute("click 400101/MapItem(Clone)");
			m_Online.Execute("click Level/Begin");
			FightUntil("GameOverPanel");
			m_Online.Execute("click Panel/Return");

			// The friend plays on another device (a folder in this run's, removed with it).
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", System.IO.Path.Combine(Application.persistentDataPath, "friend"));
			Session friend = new Session("online");
			SignIn(friend, alice + ":Alice," + bob + ":Bob");

			Assert.Contains("<texture " + bob + ">", friend.Screen("400101/MapItem(Clone)"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		}
	}

	string BeginPvp()
	{
		CreateGuest(m_Online, null, "Role1");
		m_Online.Execute("level 420101");
		// The panel's rank request is answered before the battle's own request goes out.
		for (int i = 0; i < 10 && !m_Online.Screen("Level").Contains("MapRankItem(Clone)"); i++)
		{
			m_Online.Execute("wait 1");
		}
		return m_Online.Execute("click Level/Begin");
	}

	[Fact]
	public void APvpBattleBuildsTheOpponentsZombiesFromTheServerAndRunsToItsResults()
	{
		BeginPvp();
		List<ZombieData> roster = new List<ZombieData>(CSPvPStageManager.Instance.m_ZombieData);
		string results = FightUntil("GameOverPanel");

		// Three of each kind of the Pvp_Zombie table, the level's count one less than the roster.
		Assert.Equal(new[] { "Zombie1", "Zombie1", "Zombie1", "Zombie2", "Zombie2", "Zombie2", "Zombie3", "Zombie3", "Zombie3" }, roster.Select(z => z.m_ZomebieKind));
		Assert.Equal(1.2f, roster[3].m_ZombieHp);
		Assert.Contains("Kill \"8\"", results);
		Assert.Contains("Score \"" + CSGameManager.Instance.GetGameData().m_ScoreValue + "\"", results);
		// The player is gone before the results; Return still leads to the map.
		Assert.Contains("MapItem(Clone)", m_Online.Execute("click Panel/Return"));
	}
}
