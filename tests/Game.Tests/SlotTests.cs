/*
 * Offline tests of the main menu's slot machine: each test starts as a guest, opens the slot
 * screen and drives it by clicks. Results are read from the player's coins and the amount of item
 * 560010. From 1000 coins, the default machine costs 100 per spin and the 300 machine costs 300.
 */
using Host;
using Xunit;

// The slot machine of the menu (offline): choosing a machine, spins, the prize table, back.
public class SlotTests : GameRun
{
	void OpenSlot()
	{
		StartAsGuest();
		m_Session.Execute("click Down/Slot");
	}

	// The first prize of a Gold slot is always its first package: 30 pistol ammo times the bonus 1..3.
	static int Ammo()
	{
		return CSItemManager.Instance.GetDataByID("560010").m_NowUserAmount;
	}

	[Fact]
	public void TwoSpinsEachTakeTheCostAndAddTheirPrizes()
	{
		OpenSlot();
		int ammo = Ammo();

		m_Session.Execute("click Start");
		Assert.Equal(900, CSPlayerData.Instance.Coin);
		// The first package times the bonus 1, 2 or 3 gives 30, 60 or 90.
		Assert.Contains(Ammo() - ammo, new[] { 30, 60, 90 });
		// Waiting lets the spin finish; a Start during a spin is refused, as a later test shows.
		m_Session.Execute("wait 15");
		Assert.Contains("<Item_560010>", m_Session.Screen("Won"));
		m_Session.Execute("click Start");

		Assert.Equal(800, CSPlayerData.Instance.Coin);
		// Two spins each add 30 to 90, so 60 to 180 in all.
		Assert.InRange(Ammo() - ammo, 60, 180);
	}

	[Fact]
	public void AWinAfterABattleTurnsTheMenuCamerasGlowOn()
	{
		StartAsGuest();
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		m_Session.Execute("click GamePlayPanel(Clone)/Pause");
		m_Session.Execute("click Paused/Retreat");
		// Retreating from the level brings the game back to the menu after a battle, which is what
		// lets the next win turn the glow on.
		m_Session.Execute("click Choose/Yes");
		m_Session.Execute("click Down/Slot");

		m_Session.Execute("click Start");
		m_Session.Execute("wait 15");

		Assert.True(m_Session.Find("UICamera").GetComponent<Glow11.Glow11>().enabled);
	}

	[Fact]
	public void ASpinWithoutTheCoinsDoesNothing()
	{
		OpenSlot();
		// 99 is one coin short of a 100-coin spin.
		CSPlayerData.Instance.Coin = 99;
		int ammo = Ammo();

		m_Session.Execute("click Start");

		Assert.Equal(99, CSPlayerData.Instance.Coin);
		Assert.Equal(ammo, Ammo());
		// A refused spin shows no winnings at all.
		Assert.DoesNotContain("Won", m_Session.Execute("wait 15"));
	}

	[Fact]
	public void AStartDuringASpinIsRefused()
	{
		OpenSlot();
		m_Session.Execute("click Start");

		// The second click comes before the spin ends; one cost taken leaves 900, not 800.
		m_Session.Execute("click Start");

		Assert.Equal(900, CSPlayerData.Instance.Coin);
	}

	[Fact]
	public void TheCostBadgeListsTheGoldSlotsAndAPickSetsTheCost()
	{
		OpenSlot();

		string list = m_Session.Execute("click Cost");
		Assert.Contains("Machine(Clone) \"100(Slot)\"", list);
		Assert.Contains("Machine(Clone) \"300(Slot)\"", list);
		// Machine(Clone)[2] is the entry that the next check shows costing 300; picking it closes
		// the list.
		string picked = m_Session.Execute("click List/Machine(Clone)[2]");
		Assert.Contains("Cost \"300(Slot)\"", picked);
		Assert.DoesNotContain("Machine(Clone)", picked);
		m_Session.Execute("click Start");

		// 1000 minus 300.
		Assert.Equal(700, CSPlayerData.Instance.Coin);
	}

	[Fact]
	public void ThePrizeTableListsTheSlotsItems()
	{
		OpenSlot();

		string table = m_Session.Execute("click Prizes");

		Assert.Equal(10, table.Split("TableItem(Clone)").Length - 1);
		Assert.Contains("Pic <Item_560030>", m_Session.Screen("Table"));
		Assert.Contains("Count \"x 2\"", m_Session.Screen("Table"));
		Assert.DoesNotContain("Table", m_Session.Execute("click Table/Close"));
	}

	[Fact]
	public void BackReturnsToTheMainMenu()
	{
		OpenSlot();

		string screen = m_Session.Execute("click BackBar/Back");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.DoesNotContain("LaBarRoot", screen);
	}
}
