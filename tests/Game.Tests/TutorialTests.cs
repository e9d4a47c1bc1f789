using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The tutorials, with the first scene's ShowTutorial on: the battle tutorial of a new player, then the store, weapon
// and die-slot tutorials where the game starts them; each one's end is saved and it does not show again.
public class TutorialTests : GameRun
{
	readonly Session m_Run = new Session("ShowTutorial=true");

	// The start with the tutorials on, then a new guest on the map; finished is the mask of tutorials done before (a new
	// device reads 1: none).
	string StartAsGuest(int finished)
	{
		// A new run of the game has not aimed at a zombie in a tutorial yet.
		CSCrossHairScript.s_IsTutorialRotate = false;
		m_Run.Start();
		CSPlayerData.Instance.SaveTutorial(finished);
		m_Run.Execute("click Buttons/Guest");
		m_Run.Execute("click NamePage/OK");
		m_Run.Execute("click Roles/Role1");
		return m_Run.Execute("click RolePage/OK");
	}

	// A drag over the view turns it to a zombie standing, another each time, until the screen shows what is awaited.
	string AimUntil(string awaited)
	{
		for (int i = 0; i < 40 && !m_Run.Screen(null).Contains(awaited); i++)
		{
			CSZombieBaseScript[] zombies = Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).Where(z => z != null && z.m_CurrentHealth > 0).ToArray();
			if (zombies.Length > 0)
			{
				CSZombieBaseScript zombie = zombies[i % zombies.Length];
				vp_FPCamera camera = CSPlayerControllerScript.Instance.m_FPCamera;
				Vector3 to = zombie.transform.position + new Vector3(0f, 1f, 0f) - camera.transform.position;
				double yaw = Math.Atan2(to.x, to.z) * 180 / Math.PI;
				double pitch = -Math.Atan2(to.y, Math.Sqrt(to.x * to.x + to.z * to.z)) * 180 / Math.PI;
				m_Run.Execute(FormattableString.Invariant($"drag Camera {(yaw - camera.Yaw) * 10} {(camera.Pitch - pitch) * 10}"));
			}
			m_Run.Execute("wait 0.5");
		}
		return m_Run.Screen(null);
	}

	[Fact]
	public void ANewPlayersBattleTutorialRunsToItsEndAndDoesNotShowOnTheNextStart()
	{
		Assert.Contains("Tap the first level.", StartAsGuest(1));
		Assert.Contains("Tap Begin to fight.", m_Run.Execute("click 400101/MapItem(Clone)"));
		Assert.Contains("Zombies ahead!", m_Run.Execute("click Level/Begin"));
		Assert.True(CSGameManager.s_IsPause);
		Assert.DoesNotContain("Zombies ahead!", m_Run.Execute("click Mask/Full"));
		Assert.False(CSGameManager.s_IsMove);
		Assert.Contains("Tap Fire to shoot.", AimUntil("Tap Fire to shoot."));

		string screen = m_Run.Execute("click Fire");

		Assert.DoesNotContain("TutorialPanel", screen);
		Assert.False(CSTutorialManager.Instance.IsInTutorial());
		Assert.True(CSGameManager.s_IsMove);
		Assert.Equal(1 | 2, CSPlayerData.Instance.GetTutorial());
		Session again = new Session("ShowTutorial=true");
		again.Start();
		screen = again.Execute("click Buttons/Login");
		Assert.Contains("400101", screen);
		Assert.DoesNotContain("Tap the first level.", screen);
	}

	[Fact]
	public void AfterTheBattleTutorialTheMapStartsTheStoreTutorialWhoseOkStartsTheWeaponTutorial()
	{
		Assert.Contains("Visit the store", StartAsGuest(1 | 2));
		Assert.Contains("Buy an item.", m_Run.Execute("click Down/Store"));
		Assert.Contains("Tap OK to take it.", m_Run.Execute("click StoreItem(Clone)/Gold"));
		Assert.Contains("Here are your weapons.", m_Run.Execute("click Receive/OK"));
		Assert.Equal(1 | 2 | 16, CSPlayerData.Instance.GetTutorial());
		Assert.Contains("WeaponPanel", m_Run.Screen(null));
		Assert.Contains("Upgrade them", m_Run.Execute("click Mask/Full"));

		Assert.DoesNotContain("TutorialPanel", m_Run.Execute("click Mask/Full"));
		Assert.Equal(1 | 2 | 16 | 8, CSPlayerData.Instance.GetTutorial());
	}

	[Fact]
	public void APlayerWhoFallsGetsTheDieSlotTutorialThroughTheSpin()
	{
		StartAsGuest(1 | 2 | 8 | 16);
		m_Run.Execute("click 400101/MapItem(Clone)");
		m_Run.Execute("click Level/Begin");
		for (int i = 0; i < 30 && !m_Run.Screen(null).Contains("You fell!"); i++)
		{
			m_Run.Execute("wait 10");
		}
		Assert.Contains("Tap Start to spin.", m_Run.Execute("click DieSlot"));
		m_Run.Execute("click Start");
		m_Run.Execute("wait 15");
		Assert.Contains("Tap to go on.", m_Run.Execute("wait 6"));
		Assert.Equal(0f, Time.timeScale);

		Assert.DoesNotContain("TutorialPanel", m_Run.Execute("click Mask/Full"));
		Assert.NotEqual(0f, Time.timeScale);
		Assert.Equal(1 | 2 | 4 | 8 | 16, CSPlayerData.Instance.GetTutorial());
	}

	[Fact]
	public void WithTheFirstScenesShowTutorialOffANewPlayerGetsNoTutorial()
	{
		StartAsGuest();

		Assert.DoesNotContain("TutorialPanel", m_Session.Execute("click 400101/MapItem(Clone)"));
		Assert.False(CSTutorialManager.Instance.IsInTutorial());
	}
}
