/*
 * Drives the game through the session's commands and checks the resulting screen text against the
 * game's shared state: player data, level records, stage and game managers. Nearly every test
 * starts with Begin, which enters the first level as a guest. The Zombies and Attackers helpers
 * then pick live zombies from the engine's root objects. Aim turns the view onto a chosen zombie,
 * and Probe reads a value while a command's effect is still showing. Tests that stop on a state
 * use loops with fixed caps, so a game that never reaches that state fails the asserts rather than
 * hanging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Battle, normal stage: from the map to the stop, the waves, the HUD's weapons and items, and the results.
public class BattleTests : GameRun
{
	// A guest with the first role begins the first level from the map; the command runs until the wave's banner has gone.
	string Begin()
	{
		StartAsGuest();
		m_Session.Execute("click 400101/MapItem(Clone)");
		return m_Session.Execute("click Level/Begin");
	}

	/// <summary>
	/// The getter runs on every access, so each use reads the game data as it stands at that moment
	/// rather than a copy taken earlier.
	/// </summary>
	static CSGameData Data { get { return CSGameManager.Instance.GetGameData(); } }

	static float Health { get { return Player.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth; } }

	static List<CSZombieBaseScript> Zombies(Func<CSZombieBaseScript, bool> which)
	{
		// Roots without a zombie component give null and are dropped. Zombies with no health left
		// are dropped too, even while their bodies stay in the scene, and only then does the
		// caller's filter run.
		return Engine.Roots.Select(r => r.GetComponent<CSZombieBaseScript>()).Where(z => z != null && z.m_CurrentHealth > 0 && which(z)).ToList();
	}

	// The zombies standing at the player to hit him.
	static List<CSZombieBaseScript> Attackers()
	{
		// ATTACK_AWAIT counts as well, so a zombie waiting between two swings still counts as
		// standing at the player.
		return Zombies(z => z.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK || z.m_State == CSZombieBaseScript.ZOMBIE_STATE.ATTACK_AWAIT);
	}

	// A drag over the view turns it to that height of the zombie.
	void Aim(CSZombieBaseScript zombie, float height)
	{
		// The height is added to the zombie's root position. The tests aim at 1.65 for the head,
		// 0.8 for the body and 1.2 for the chainsaw.
		Aim(m_Session, zombie.transform.position + new Vector3(0f, height, 0f));
	}

	// Runs the command and reads the probe half a second into it (or at its end when the screen stood still).
	T Probe<T>(string command, Func<T> probe)
	{
		List<T> seen = new List<T>();
		// The callback fires on every screen shown during the command, and only the first reading
		// is kept. If the command shows no screen, the probe runs once after it ends.
		m_Session.Shown = screen => seen.Add(probe());
		m_Session.Execute(command);
		// Cleared so that later commands do not keep appending readings.
		m_Session.Shown = null;
		return seen.Count > 0 ? seen[0] : probe();
	}

	[Fact]
	public void ThePlayerWalksThePathToTheStopWhereTheWaveBannerShowsAndZombiesFadeIn()
	{
		List<string> shown = new List<string>();
		// Every screen is recorded because the stage banner has already faded by the time Begin
		// returns.
		m_Session.Shown = shown.Add;

		string screen = Begin();

		Assert.Contains(shown, s => s.Contains("Stage [panel alpha 1]"));
		Assert.Contains("Number1 <1>", screen);
		Assert.False(Player.m_BeginGoToNextWave);
		Assert.True(CSStageManager.Instance.CheckPlayerTouchtopPointIsRight(GameObject.FindWithTag("NormalModePointTrigger")));
		Assert.InRange(Player.transform.position.z, 8.5f, 10.5f);
		Assert.True(Player.m_FPCamera.enabled);
		// The enum comparison counts every state declared up to MOVE, so zombies still fading in
		// are included.
		Assert.InRange(Zombies(z => z.m_State <= CSZombieBaseScript.ZOMBIE_STATE.MOVE).Count, 3, 4);
	}

	[Fact]
	public void ZombiesChaseThePlayerAndTheirAttacksTakeHisHealth()
	{
		Begin();

		m_Session.Execute("wait 20");

		Assert.NotEmpty(Attackers());
		// Each attacker must stand at striking range, between 1.4 and 1.7 units from the player.
		Assert.All(Attackers(), z => Assert.InRange(Vector3.Distance(z.transform.position, Player.transform.position), 1.4f, 1.7f));
		Assert.True(Data.m_HaveUnderAttack);
		Assert.True(Health < Player.GetComponent<vp_PlayerDamageHandler>().MaxHealth);
		// The HUD shows the floored health, so 87.6 would read "87".
		Assert.Contains("Health \"" + Math.Floor(Data.m_EndHealth) + "\"", m_Session.Screen("GamePlayPanel(Clone)/Health"));
	}

	[Fact]
	public void FiringThePistolAtAHeadOrTheBodyKillsForScoreKillsAndHeadShots()
	{
		Begin();
		m_Session.Execute("wait 12");

		int shots = 0;
		// Up to four head-height shots at the first attacker, stopping at the first head shot.
		while (shots < 4 && Data.m_ShootHeadCount == 0)
		{
			Aim(Attackers()[0], 1.65f);
			m_Session.Execute("click Fire");
			shots++;
		}

		Assert.Equal(1, Data.m_ShootHeadCount);
		Assert.Equal(shots, Data.m_ShootBulletCount);
		Assert.True(Data.m_ScoreValue > 0);
		// The pistol's clip holds 10 rounds, so after 2 shots the HUD reads "Ammo \"8\"".
		Assert.Contains("Ammo \"" + (10 - shots) + "\"", m_Session.Screen("GamePlayPanel(Clone)"));
		CSZombieBaseScript weakest = Attackers().OrderBy(z => z.m_CurrentHealth).First();
		Aim(weakest, 0.8f);
		// The rest of the clip goes into the body of the weakest attacker until one kill is
		// recorded. Head-shot kills are not counted in the kill count (see the test on defence).
		for (int more = shots; more < 10 && Data.m_KillZombieCount == 0; more++)
		{
			m_Session.Execute("click Fire");
		}
		Assert.Equal(1, Data.m_KillZombieCount);
	}

	[Fact]
	public void TheWeaponButtonsSwitchRightAndLeftAndAnEmptyGrenadeReloads()
	{
		Begin();

		// Right from the pistol selects the rifle; Left twice then goes past the pistol to part 3.
		string rifle = m_Session.Execute("click GamePlayPanel(Clone)/Right");
		Assert.Contains("<Weapon_110101>", rifle);
		Assert.Contains("Clip \"/30\"", rifle);
		m_Session.Execute("click GamePlayPanel(Clone)/Left");
		Assert.Contains("<Weapon_130001>", m_Session.Execute("click GamePlayPanel(Clone)/Left"));
		Assert.Equal(3, CSGameManager.Instance.m_NowWeaponPart);

		string thrown = m_Session.Execute("click Fire");

		Assert.Contains(Engine.Roots, r => r.name == "Explosion(Clone)");
		Assert.Contains("Ammo \"1\"", thrown);
		Assert.Equal(8, vp_FPPlayerEventHandler.Instance.CurrentWeaponClipCount.Get());
	}

	[Fact]
	public void BattleItemsShieldSlowWeakenRaiseTheAttackAndHeal()
	{
		Begin();
		CSZombieBaseScript zombie = Zombies(z => true)[0];
		float attack = zombie.m_AttackDamage, move = zombie.m_MoveSpeed;

		m_Session.Execute("click ItemButton");
		// Time stops while the item panel is open.
		Assert.Equal(0f, Time.timeScale);
		// Item 3 is the shield: 50 damage dealt while it shows leaves health unchanged.
		Assert.Equal(Health, Probe("click Items/GameItem(Clone)[3]", () => { Player.OnPlayerDamage(50f); return Health; }));
		m_Session.Execute("click ItemButton");
		Assert.Equal(move / 2, Probe("click Items/GameItem(Clone)[4]", () => zombie.m_MoveSpeed));
		m_Session.Execute("click ItemButton");
		Assert.Equal(attack / 2, Probe("click Items/GameItem(Clone)[5]", () => zombie.m_AttackDamage));
		m_Session.Execute("click ItemButton");
		// Item 6 raises the attack base value to 5.
		Assert.Equal(5f, Probe("click Items/GameItem(Clone)[6]", () => Player.GetAdditionPlayerAttackDamageBaseValue()));

		// Fifteen seconds let the zombies hurt the player, so the heal in ItemL has something to
		// restore.
		m_Session.Execute("wait 15");
		float hurt = Health;
		Assert.True(Probe("click ItemL", () => Health) > hurt);
		Assert.Contains("Count \"9\"", m_Session.Screen("ItemL"));
		// Five uses in total: four from the panel and one from ItemL.
		Assert.Equal(5, CSGameUIManager.Instance.GetUseItemDataArray().Count);
		Assert.True(Data.m_HaveUseTools);
	}

	[Fact]
	public void PauseStopsTheBattleAndPlayGoesOn()
	{
		Begin();
		CSZombieBaseScript zombie = Zombies(z => true)[0];

		Assert.Contains("Retreat <Retreat> [button]", m_Session.Execute("click GamePlayPanel(Clone)/Pause"));
		Vector3 stood = zombie.transform.position;
		m_Session.Execute("wait 5");

		// A paused zombie keeps its exact position through five seconds of waiting.
		Assert.Equal(stood, zombie.transform.position);
		Assert.True(CSGameManager.s_IsPause);
		Assert.DoesNotContain("Paused", m_Session.Execute("click Paused/Play"));
		Assert.False(CSGameManager.s_IsPause);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RetreatingAsksThenLeavesForTheMapWithoutARecord()
	{
		Begin();
		m_Session.Execute("click GamePlayPanel(Clone)/Pause");

		Assert.Contains("Text \"Leave the battle?\"", m_Session.Execute("click Paused/Retreat"));
		m_Session.Execute("click Choose/Yes");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.Contains("400101", m_Session.Screen("Map"));
		// The level's record stays at 1000, so leaving the battle writes no score.
		Assert.Equal(1000, CSLevelManager.Instance.GetDataByID("400101").m_Score);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ClearingBothWavesEndsInTheResultsWhoseButtonReturnsToTheMapWithTheGoalMet()
	{
		List<string> shown = new List<string>();
		Begin();
		int ticket = CSPlayerData.Instance.Ticket;
		m_Session.Execute("wait 10");
		// One pistol hit before the switch, so accuracy can read 100%.
		Aim(Attackers()[0], 0.8f);
		m_Session.Execute("click Fire");
		// Two Rights lead from the pistol to the chainsaw, which then stays firing while Fire is
		// held.
		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		m_Session.Shown = shown.Add;

		m_Session.Execute("press Fire");
		for (int i = 0; i < 100 && !m_Session.Screen(null).Contains("GameOverPanel"); i++)
		{
			// Each pass aims at the attacker nearest to the player across x; with no attacker, it
			// waits a second for the next to come.
			CSZombieBaseScript attacker = Attackers().OrderBy(z => Math.Abs(z.transform.position.x - Player.transform.position.x)).FirstOrDefault();
			if (attacker != null)
			{
				Aim(attacker, 1.2f);
			}
			else
			{
				m_Session.Execute("wait 1");
			}
		}
		string results = m_Session.Execute("wait 5");

		Assert.Contains(shown, s => s.Contains("Number1 <2>"));
		int score = Data.m_ScoreValue;
		Assert.Contains("Score \"" + score + "\"", results);
		Assert.Contains("Kill \"14\"", results);
		Assert.Contains("Accuracy \"100.0%\"", results);
		// Coins are a tenth of the score, and the ticket gains that plus 200. A score of 4570
		// gives 457 coins and 657 tickets.
		Assert.Contains("Coin \"" + score / 10 + "\"", results);
		Assert.Contains("Star2 <Star>\n", results);
		// The third star stays hidden because the player was hit.
		Assert.Contains("Star3 <Star> [alpha 0]", results);
		Assert.Contains("Title \"First Stage\"", results);
		Assert.Equal(ticket + score / 10 + 200, CSPlayerData.Instance.Ticket);
		// The record keeps the higher of the old 1000 and this score.
		Assert.Equal(Math.Max(1000, score), CSLevelManager.Instance.GetDataByID("400101").m_Score);

		m_Session.Execute("click Panel/Return");
		m_Session.Execute("click 400101/MapItem(Clone)");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.Equal(2, m_Session.Screen("Level/Goals").Split("Star <Star>").Length - 1);
	}

	[Fact]
	public void APlayerWithNoHealthLeftDiesAndIsOfferedTheDieSlot()
	{
		Begin();

		// With no one shooting, 150 seconds of zombie attacks use up the player's health.
		string screen = m_Session.Execute("wait 150");

		Assert.True(Player.IsDead);
		// On death the view camera is given a rigidbody.
		Assert.NotNull(Player.m_FPCamera.GetComponent<Rigidbody>());
		Assert.Contains("DieSlot <DieSlot> [button]", screen);
		Assert.True(CSGameManager.s_IsPause);
	}

	[Fact]
	public void DamageIsLessTheDefenceAndAHeadHitAlwaysKills()
	{
		Begin();
		m_Session.Execute("wait 3");
		CSZombieBaseScript zombie = Zombies(z => z.m_State != CSZombieBaseScript.ZOMBIE_STATE.FADEIN)[0];
		zombie.m_Defense = 2;
		float health = zombie.m_CurrentHealth;

		zombie.transform.FindChild("Body").GetComponent<CSZombieBodyPartDamageScript>().DoDamage(30f);
		// Defence is taken from each hit: 30 - 2 = 28.
		Assert.Equal(health - 28f, zombie.m_CurrentHealth);
		zombie.transform.FindChild("Head").GetComponent<CSZombieBodyPartDamageScript>().DoDamage(1f);

		// Even 1 damage to the head kills. It counts as a head shot, not as a kill.
		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.HEADSHOTDIE, zombie.m_State);
		Assert.Equal(1, Data.m_ShootHeadCount);
		Assert.Equal(0, Data.m_KillZombieCount);
	}

	[Fact]
	public void AKillScoresByTheDistanceToThePlayerAndAHeadShotScoresHalfAgainMore()
	{
		Begin();
		m_Session.Execute("wait 3");
		List<CSZombieBaseScript> zombies = Zombies(z => z.m_State != CSZombieBaseScript.ZOMBIE_STATE.FADEIN);
		Vector3 target = GameObject.FindWithTag("Player").transform.position;

		zombies[0].Damage(10000f);
		int headShot = Data.m_ScoreValue;
		// Damage of health plus defence leaves exactly zero, which is a body kill.
		zombies[1].Damage(zombies[1].m_CurrentHealth + zombies[1].m_Defense);

		// Score is the base times the distance to the player divided by 15. At 7.5 units a head
		// kill gives 750 and a body kill 500.
		Assert.Equal((int)(1500f * Vector3.Distance(zombies[0].transform.position, target) / 15f), headShot);
		Assert.Equal((int)(1000f * Vector3.Distance(zombies[1].transform.position, target) / 15f), Data.m_ScoreValue - headShot);
		Assert.Equal(1, Data.m_KillZombieCount);
	}

	[Fact]
	public void AWaveSpawnsItsFirstCountThenOneAnIntervalUpToItsCapUntilItsTotal()
	{
		Begin();
		HashSet<CSZombieBaseScript> seen = new HashSet<CSZombieBaseScript>();
		int most = 0;

		for (int second = 0; second < 60; second++)
		{
			List<CSZombieBaseScript> alive = Zombies(z => true);
			if (CSStageManager.Instance.GetNowWaveNumber() == 1)
			{
				seen.UnionWith(alive);
				most = Math.Max(most, alive.Count);
			}
			// After 20 seconds, everything alive is killed each second so the wave can spawn its
			// full total and end.
			if (second > 20)
			{
				alive.ForEach(z => z.Damage(10000f));
			}
			Engine.Run(1f);
		}

		CSLevel wave = CSLevelManager.Instance.GetDataByID("400101");
		// The most zombies alive at once in wave 1 must equal its cap, and the distinct zombies
		// seen must equal its total.
		Assert.Equal(wave.m_Zombie_MaxCount, most);
		Assert.Equal(wave.m_Zombie_ProduceCount, seen.Count);
		Assert.Equal(2, CSStageManager.Instance.GetNowWaveNumber());
	}

	[Fact]
	public void WeaponDamageIsTheWeaponsLevelDamageAndTheRolesStrengthAndAShotDealsIt()
	{
		Begin();
		m_Session.Execute("wait 12");
		CSWeaponData pistol = CSPlayerData.Instance.GetEquipmentWeapon(CSEquipmentPart.Pistol);
		// For example, base 20, level 3, 2 per level and strength 5 give 20 + 3*2 + 5 = 31.
		float damage = pistol.m_BaseDamageValue + pistol.m_NowDamageValue * pistol.m_AddDamageValue + CSPlayerData.Instance.GetRoleData().GetBattleSTR();
		Aim(Attackers()[0], 0.8f);
		Dictionary<CSZombieBaseScript, float> health = Zombies(z => true).ToDictionary(z => z, z => z.m_CurrentHealth);

		m_Session.Execute("click Fire");

		Assert.Equal(damage, CSGameManager.Instance.m_WeaponInformation[0].m_WeaponDamage);
		// Single asserts that exactly one zombie's health changed from the shot.
		CSZombieBaseScript hit = health.Keys.Single(z => z.m_CurrentHealth != health[z]);
		Assert.Equal(health[hit] - (damage - hit.m_Defense), hit.m_CurrentHealth);
	}

	[Fact]
	public void TheWeaponBarsPistolButtonTakesThePistol()
	{
		Begin();
		m_Session.Execute("click GamePlayPanel(Clone)/Right");

		m_Session.Execute("click WeaponBar/Pistol");

		// Part 0 is the pistol.
		Assert.Equal(0, CSGameManager.Instance.m_NowWeaponPart);
	}

	// With several zombies in its reach, the held chainsaw still cuts them all together once each 0.2 s.
	[Fact]
	public void TheChainsawCutsEveryZombieInReachOnceEachFifthOfASecond()
	{
		Begin();
		m_Session.Execute("wait 12");
		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		// Held while the view looks over the zombies' heads.
		m_Session.Execute("drag Camera 0 -600");
		m_Session.Execute("press Fire");
		Func<CSZombieBaseScript, bool> shown = z => z.m_State != CSZombieBaseScript.ZOMBIE_STATE.FADEIN;
		// Waits up to 20 seconds for one attacker and a second zombie that is no longer fading in.
		for (int i = 0; i < 1000 && (Attackers().Count == 0 || Zombies(shown).Count < 2); i++)
		{
			Engine.Run(0.02f);
		}
		CSZombieBaseScript first = Attackers()[0];
		CSZombieBaseScript second = Zombies(z => z != first && shown(z))[0];
		// The second stands beside the first, across the view, and the view turns between them.
		Vector3 toFirst = first.transform.position - Player.transform.position;
		// Swapping x and z and negating one gives the horizontal perpendicular. A forward of
		// (0,0,5) gives (0.2,0,0).
		Vector3 across = new Vector3(toFirst.z, 0f, -toFirst.x).normalized * 0.2f;
		float firstHealth = first.m_CurrentHealth, secondHealth = second.m_CurrentHealth;
		List<float> cuts = new List<float>();
		bool both = false;
		for (int i = 0; i < 300 && cuts.Count < 4 && first.m_CurrentHealth > 0 && second.m_CurrentHealth > 0; i++)
		{
			// The second zombie is placed again on every pass, since both keep moving.
			second.transform.position = first.transform.position + across;
			Look(first.transform.position + across * 0.5f + new Vector3(0f, 1.2f, 0f));
			// A cut is any change of health since the last pass. Its Time.time is logged once,
			// even when both zombies were cut together.
			bool firstCut = first.m_CurrentHealth != firstHealth, secondCut = second.m_CurrentHealth != secondHealth;
			if (firstCut || secondCut)
			{
				cuts.Add(Time.time);
				both |= firstCut && secondCut;
			}
			firstHealth = first.m_CurrentHealth;
			secondHealth = second.m_CurrentHealth;
		}

		Assert.True(both, string.Join(" ", cuts));
		Assert.True(cuts.Count > 1, string.Join(" ", cuts));
		for (int i = 1; i < cuts.Count; i++)
		{
			// The 0.19 bound leaves room for frame timing around the 0.2 s period.
			Assert.True(cuts[i] - cuts[i - 1] > 0.19f, string.Join(" ", cuts));
		}
	}

	// A second slow that comes while the first lasts wears off with it, back to the zombie's own speed.
	[Fact]
	public void ASecondSlowWhileTheFirstLastsWearsOffToTheZombiesOwnSpeed()
	{
		Begin();
		CSZombieBaseScript zombie = Zombies(z => true)[0];
		float move = zombie.m_MoveSpeed;

		m_Session.Execute("click ItemButton");
		m_Session.Execute("click Items/GameItem(Clone)[4]");
		m_Session.Execute("click ItemButton");
		m_Session.Execute("click Items/GameItem(Clone)[4]");
		m_Session.Execute("wait 15");

		// After both slows end, the speed is the original, not half of it.
		Assert.Equal(move, zombie.m_MoveSpeed);
	}

	// A zombie shot in the body and killed before it gets up stays down.
	[Fact]
	public void AZombieKilledWhileItReelsFromABodyHitStaysDown()
	{
		Begin();
		m_Session.Execute("wait 3");
		CSZombieBaseScript zombie = Zombies(z => z.m_State != CSZombieBaseScript.ZOMBIE_STATE.FADEIN)[0];

		zombie.transform.FindChild("Body").GetComponent<CSZombieBodyPartDamageScript>().DoDamage(10f);
		// Half a second into the reel from the body hit, the head hit lands.
		Engine.Run(0.5f);
		zombie.transform.FindChild("Head").GetComponent<CSZombieBodyPartDamageScript>().DoDamage(10f);
		Engine.Run(1.5f);

		// One and a half seconds later the zombie is still in its head-shot death, not standing
		// again.
		Assert.Equal(CSZombieBaseScript.ZOMBIE_STATE.HEADSHOTDIE, zombie.m_State);
	}
}
