/*
 * Signs up guests through the shared GameRun helpers, then checks the map, the level panel, the
 * saved account, renaming, the bottom menu and mission notices. It reads the screen text and the
 * game's singletons. Each test starts from a fresh guest with its own saved data.
 */
using Host;
using UnityEngine;
using Xunit;

// Guest login, character creation, auto-login and the menu bar (offline).
public class LoginTests : GameRun
{
	[Fact]
	public void AGuestNamesTheCharacterPicksARoleAndReachesTheMap()
	{
		CreateGuest(m_Session, "Alice", "Role2");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.Equal("900002", CSPlayerData.Instance.Role);
		Assert.Contains("Name \"Alice\"", m_Session.Screen("Up"));
		// A new guest starts with 1000 coins.
		Assert.Contains("Coin \"1000\"", m_Session.Screen("Up"));
		Assert.Equal("Alice", CSPlayerData.Instance.GetLoginName());
	}

	[Fact]
	public void ALevelOnTheMapShowsItsGoalsAndTheRankStrip()
	{
		CreateGuest(m_Session, "Alice", "Role1");

		string level = m_Session.Execute("click 400201/MapItem(Clone)");

		Assert.Contains("Number \"2\"", level);
		Assert.Contains("Pic <Level_400201>", level);
		// A level panel lists three goals and ten rank rows, the last of which is ranked tenth.
		Assert.Equal(3, CountOf(m_Session.Screen("Level/Goals"), "Text \""));
		Assert.Equal(10, CountOf(m_Session.Screen("Level/Rank"), "MapRankItem(Clone)"));
		Assert.Contains("Rank \"10.\"", level);
	}

	[Fact]
	public void TheWeaponButtonsCycleThePictureAroundTheFourParts()
	{
		CreateGuest(m_Session, "Alice", "Role1");
		m_Session.Execute("click 400101/MapItem(Clone)");

		// The start picture is 110001. Right shows 110101, two Lefts go back past the start and
		// wrap to 130001, and Right returns to 110001.
		Assert.Contains("<Weapon_110101>", m_Session.Execute("click Weapon/Right"));
		m_Session.Execute("click Weapon/Left");
		Assert.Contains("<Weapon_130001>", m_Session.Execute("click Weapon/Left"));
		Assert.Contains("<Weapon_110001>", m_Session.Execute("click Weapon/Right"));
	}

	static int CountOf(string text, string part)
	{
		// Counts the matches as the number of pieces minus one.
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void ASecondStartLogsTheSavedAccountInAsItself()
	{
		CreateGuest(m_Session, "Alice", "Role1");
		string id = CSPlayerData.Instance.GetLoginID();

		// The second session reads the same saved data, so it offers Login instead of Guest.
		Session again = new Session();
		string screen = again.Start();
		Assert.Contains("Login \"Login\" [button]", screen);
		Assert.DoesNotContain("Guest", screen);
		again.Execute("click Buttons/Login");

		Assert.Equal(id, CSPlayerData.Instance.GetLoginID());
		Assert.Contains("Name \"Alice\"", again.Screen("Up"));
	}

	[Fact]
	public void TheNameFieldRenamesButAnEmptyNameKeepsTheOldOne()
	{
		CreateGuest(m_Session, "Alice", "Role1");

		m_Session.Execute("type Up/Name Bob");
		Assert.Equal("Bob", CSPlayerData.Instance.PlayerName);
		// Typing with no text gives an empty name, which leaves the old one in place.
		m_Session.Execute("type Up/Name");

		Assert.Equal("Bob", CSPlayerData.Instance.PlayerName);
		Assert.Contains("Name \"Bob\"", m_Session.Screen("Up"));
	}

	[Theory]
	[InlineData("Down/Main", CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE)]
	[InlineData("Down/Role", CSGlobalEnum.MODULE_TYPE.ROLE_MODULE)]
	[InlineData("Down/Slot", CSGlobalEnum.MODULE_TYPE.SLOT_MODULE)]
	[InlineData("Down/Weapon", CSGlobalEnum.MODULE_TYPE.WEAPON_MODULE)]
	[InlineData("Down/Item", CSGlobalEnum.MODULE_TYPE.ITEM_MODULE)]
	[InlineData("Down/Rank", CSGlobalEnum.MODULE_TYPE.RANK_MODULE)]
	[InlineData("Down/Mission", CSGlobalEnum.MODULE_TYPE.MISSION_MODULE)]
	[InlineData("Down/Store", CSGlobalEnum.MODULE_TYPE.STORE_MODULE)]
	public void EachMenuButtonReachesItsModule(string button, CSGlobalEnum.MODULE_TYPE module)
	{
		CreateGuest(m_Session, "Alice", "Role1");

		m_Session.Execute("click " + button);

		Assert.Equal((int)module, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void BackRunsTheModulesBackCallbackOnce()
	{
		CreateGuest(m_Session, "Alice", "Role1");
		m_Session.Execute("click Down/Role");

		m_Session.Execute("click BackBar/Back");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void AnUnlockedMissionShowsItsToastAndTheBadge()
	{
		CreateGuest(m_Session, "Alice", "Role1");

		// The notice and the badge appear after one frame and are gone after five seconds.
		CSMissionManager.Instance.UnLockMissionByID(1002, 1);
		Engine.Step();

		Assert.Contains("ShowMissionPanel(Clone)", m_Session.Screen(null));
		Assert.Contains("Count \"1\"", m_Session.Screen("Down/Mission"));
		Engine.Run(5f);
		Assert.DoesNotContain("ShowMissionPanel(Clone)", m_Session.Screen(null));
	}
}
