/*
 * Drives a new guest's role, feed and item screens, and checks the role and item managers, the
 * current module and the screen text. Guest signs up and opens a bottom-menu module. Click repeats
 * a click. Module and Item read the current module id and an item record. The asserts trace the
 * first hero's numbers: STR starts at 10 with ten books of +2 each.
 */
using UnityEngine;
using Xunit;

// Hero choice, role upgrade by feeding growth items, and the item screen (offline).
public class HeroItemTests : GameRun
{
	void Guest(string menuButton)
	{
		StartAsGuest();
		m_Session.Execute("click " + menuButton);
	}

	void Click(string path, int times)
	{
		for (int i = 0; i < times; i++)
		{
			m_Session.Execute("click " + path);
		}
	}

	static int Module()
	{
		return CSModuleControlScript.Instance.CurrentModule().ModuleID;
	}

	static CSItem Item(string id)
	{
		return CSItemManager.Instance.GetDataByID(id);
	}

	[Fact]
	public void DraggingTheCarouselShowsTheNextHeroAndLeavingKeepsTheChoice()
	{
		Guest("Down/Role");
		Assert.Contains("Name <NameRole_900001>", m_Session.Screen("RolePanel(Clone)"));

		// A drag of 190 pixels moves the carousel one hero. The chosen role is saved only on
		// leaving the screen, so it stays 900001 until Back.
		string screen = m_Session.Execute("drag Heroes -190 0");
		Assert.Contains("Name <NameRole_900002>", screen);
		Assert.Contains("Value \"15\"", m_Session.Screen("Stats/STR"));
		Assert.Contains("Value \"90\"", m_Session.Screen("Stats/VIT"));
		Assert.Equal("900001", CSPlayerData.Instance.Role);

		m_Session.Execute("click BackBar/Back");
		Assert.Equal("900002", CSPlayerData.Instance.Role);
		Assert.Contains("Role <Role_900002_i>", m_Session.Screen("Up"));
	}

	[Fact]
	public void DraggingBackFromTheFirstHeroWrapsToTheLast()
	{
		Guest("Down/Role");

		// From the first hero, a drag the other way wraps to the last, and the reverse drag wraps
		// back to the first.
		Assert.Contains("Name <NameRole_900004>", m_Session.Execute("drag Heroes 190 0"));
		Assert.Contains("Name <NameRole_900001>", m_Session.Execute("drag Heroes -190 0"));
	}

	[Fact]
	public void TheBattleButtonGoesToTheMap()
	{
		Guest("Down/Role");

		m_Session.Execute("click RolePanel(Clone)/Battle");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, Module());
		Assert.Contains("MapItem(Clone)", m_Session.Screen("400101"));
	}

	[Fact]
	public void FeedingTwoBooksRaisesTheStatUsesThemAndUnlocksTheMission()
	{
		Guest("Down/Role");
		m_Session.Execute("click Upgrade");
		// Two books at +2 each give +4: STR goes from 10 to 14, and the books go from 10 to 8.
		Click("Feed/Add", 2);
		Assert.Contains("Gain \"+4\"", m_Session.Screen("Feed"));

		string feed = m_Session.Execute("click Feed/Done");

		Assert.Equal(14, CSRoleManager.Instance.GetDataByID("900001").m_STR);
		Assert.Equal(8, Item("550010").m_NowUserAmount);
		Assert.Contains("\"14\"", m_Session.Screen("Feed/Value"));
		Assert.Contains("\"8\"", m_Session.Screen("Feed/Count"));
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(1003).m_State);
		Assert.Contains("ShowMissionPanel(Clone)", feed);
	}

	[Fact]
	public void TheRoleStripAndArrowsChooseTheHeroAndTheBook()
	{
		Guest("Down/Role");
		m_Session.Execute("click Upgrade");

		m_Session.Execute("click Feed/Roles/2");
		Assert.Contains("\"15\"", m_Session.Screen("Feed/Value"));
		m_Session.Execute("click Feed/Right");

		Assert.Contains("<Item_550020>", m_Session.Screen("Feed/Pic"));
		Assert.Equal("Stat\n  VIT \"Vitality\"\n", m_Session.Screen("Feed/Stat"));
		Assert.Contains("\"90\"", m_Session.Screen("Feed/Value"));
	}

	[Fact]
	public void WithNoBookLeftAddAndDoneAreRefused()
	{
		Guest("Down/Role");
		m_Session.Execute("click Upgrade");
		// Only ten books exist, so the eleventh Add counts for nothing: 10 + 10 × 2 = 30. The
		// later Add and Done then change neither the stat nor the count.
		Click("Feed/Add", 11);
		m_Session.Execute("click Feed/Done");
		Assert.Equal(30, CSRoleManager.Instance.GetDataByID("900001").m_STR);

		Click("Feed/Add", 1);
		m_Session.Execute("click Feed/Done");

		Assert.Equal(30, CSRoleManager.Instance.GetDataByID("900001").m_STR);
		Assert.Equal(0, Item("550010").m_NowUserAmount);
		Assert.Contains("\"0\"", m_Session.Screen("Feed/Count"));
		Assert.Equal("Gain \"\"\n", m_Session.Screen("Feed/Gain"));
	}

	[Fact]
	public void TheTabsListTheItemsOfTheirTypeAndOnlyStoreItemsHaveAnAddButton()
	{
		Guest("Down/Item");
		string items = m_Session.Screen("List");
		// Seven rows are listed, and three of them lack the Add button.
		Assert.Equal(7, CountOf(items, "ItemRow(Clone)"));
		Assert.Contains("Name \"Medkit\"", items);
		Assert.Equal(3, CountOf(items, "NoAdd"));

		string books = m_Session.Execute("click Tabs/Book");
		Assert.Equal(4, CountOf(m_Session.Screen("List"), "Use \"Use\""));
		Assert.Contains("Text \"Raises STR.\"", books);
		Assert.Contains("Pic <Item_550010>", books);

		m_Session.Execute("click Tabs/Part");
		string parts = m_Session.Screen("List");
		Assert.Equal(4, CountOf(parts, "ItemRow(Clone)"));
		Assert.Contains("Name \"Repair Kit\"", parts);
		Assert.DoesNotContain("Use", parts);
	}

	[Fact]
	public void UseOnABookFeedsThePlayersHeroAndTheRowShowsTheNewCount()
	{
		Guest("Down/Item");
		m_Session.Execute("click Tabs/Book");

		m_Session.Execute("click ItemRow(Clone)/Use");
		Assert.Contains("FeedBox <FeedBox>", m_Session.Screen("ItemPanel(Clone)"));
		m_Session.Execute("click Feed/Add");
		m_Session.Execute("click Feed/Done");

		// One book raises STR from 10 to 12 and leaves 9 books.
		Assert.Equal(12, CSRoleManager.Instance.GetDataByID("900001").m_STR);
		Assert.Contains("Count \"9\"", m_Session.Screen("ItemRow(Clone)/Add"));
	}

	[Fact]
	public void TheAddButtonOpensTheStoreWithThatItemSelected()
	{
		Guest("Down/Item");
		m_Session.Execute("click Tabs/Book");

		m_Session.Execute("click ItemRow(Clone)/Add/Buy");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.STORE_MODULE, Module());
		Assert.Equal("550010", CSStoreModuleScript.s_SelectItemID);
		Assert.Equal(CSStoreType.Capsule, CSStoreModuleScript.s_StoreType);
	}

	static int CountOf(string text, string part)
	{
		// Counts the matches: "a,b" split on "," gives two pieces, so one match.
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void DraggingFarPastEitherEndStopsAtTheEndCell()
	{
		Guest("Down/Role");

		// Unlike a one-cell drag, a long drag does not wrap. It stops at the first hero going
		// right and at the last going left, and logs no error.
		string log = Output(_ => m_Session.Execute("drag Heroes 1000 0"));
		Assert.Contains("Name <NameRole_900001>", m_Session.Screen("RolePanel(Clone)"));
		log += Output(_ => m_Session.Execute("drag Heroes -2000 0"));

		Assert.Contains("Name <NameRole_900004>", m_Session.Screen("RolePanel(Clone)"));
		Assert.DoesNotContain("Error:", log);
	}

	[Fact]
	public void AStatsBarIsFullOnlyAtItsMaximum()
	{
		Guest("Down/Role");

		// The first hero's VIT is 100 of 200: the bar starts at 0.3 and fills the rest by half.
		UIPanel bar = m_Session.Find("Stats/VIT/Bar").GetComponent<UIPanel>();
		// 0.3 + (1 − 0.3) × 0.5 = 0.65 of the width, checked to two decimal places.
		Assert.Equal(0.65f * bar.width, bar.clipOffset.x, 2);
	}
}
