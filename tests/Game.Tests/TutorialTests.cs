using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The tutorials, with the first scene's ShowTutorial on: the battle tutorial of a new player, then the store, weapon
// and die-slot tutorials where the game starts them; each one's end is saved and it does not show again.
public class TutorialTests : GameRun
{
	Session m_Run = new Session("ShowTutorial=true");

	// The start with the tutorials on, then a new guest on the map; finished is the mask of tutorials done before.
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

	// A drag over the view turns it to the first zombie standing, until the screen shows what is awaited.
	string AimUntil(string awaited)
	{
		for (int i = 0; i < 40 && !m_Run.Screen(null).Contains(awaited); i++)
		{
			CSZombieBaseScript zombie = Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).FirstOrDefault(z => z != null && z.m_CurrentHealth > 0);
			if (zombie != null)
			{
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
		Assert.Contains("Tap the first level.", StartAsGuest(0));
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
		Assert.Equal(2, CSPlayerData.Instance.GetTutorial());
		Session again = new Session("ShowTutorial=true");
		again.Start();
		screen = again.Execute("click Buttons/Login");
		Assert.Contains("Levels", screen);
		Assert.DoesNotContain("Tap the first level.", screen);
	}
}
