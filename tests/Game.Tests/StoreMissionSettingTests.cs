/*
 * Offline tests of the store, gold purchases, missions, settings and the rank and weapon screens.
 * Each test starts as a guest and drives screens by clicks; results are read from CSPlayerData,
 * CSItemManager and CSMissionManager. The starting values are 5000 tickets, 1000 gold and 10 of
 * item 550010. Gold can arrive only through the socket reply handed to
 * CSSocketClientManager.OnReceive.
 */
using System.Collections;
using Host;
using UnityEngine;
using Xunit;

// The store, buying gold, missions, settings, and the rank and weapon screens (offline).
public class StoreMissionSettingTests : GameRun
{
	static int Count(string id)
	{
		return CSItemManager.Instance.GetDataByID(id).m_NowUserAmount;
	}

	static int CountOf(string text, string part)
	{
		// Splitting on part gives one more piece than its matches: "aXbX" split on "X" gives 3
		// pieces, so 2.
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void AStoreItemBoughtWithSilverCostsItsPriceAndAddsTheItems()
	{
		StartAsGuest();
		m_Session.Execute("click Down/Store");
		string tab = m_Session.Execute("click Tabs/Capsule");
		Assert.Equal(4, CountOf(m_Session.Screen("Items"), "StoreItem(Clone)"));
		Assert.Contains("Name \"Strength Book\"", tab);

		string bought = m_Session.Execute("click StoreItem(Clone)/Silver");

		// One Silver buy costs 500 tickets: 5000 becomes 4500.
		Assert.Equal(4500, CSPlayerData.Instance.Ticket);
		Assert.Equal(11, Count("550010"));
		Assert.Contains("Count \"x 1\"", bought);
		// The first store purchase unlocks mission 1006.
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(1006).m_State);
		m_Session.Execute("click Tabs/Close");
		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void ABuyButtonTurnsOffWhenThePlayerCannotPayAndStaysRefused()
	{
		StartAsGuest();
		m_Session.Execute("click Down/Store");
		m_Session.Execute("click Tabs/Capsule");
		// Ten buys at 500 use exactly the 5000 tickets and raise item 550010 from 10 to 20.
		for (int i = 0; i < 10; i++)
		{
			m_Session.Execute("click StoreItem(Clone)/Silver");
		}
		Assert.Equal(0, CSPlayerData.Instance.Ticket);
		Assert.Contains("Off <ButtonOff>", m_Session.Screen("StoreItem(Clone)/Silver"));

		// An eleventh click with 0 tickets changes nothing.
		m_Session.Execute("click StoreItem(Clone)/Silver");

		Assert.Equal(0, CSPlayerData.Instance.Ticket);
		Assert.Equal(20, Count("550010"));
	}

	[Fact]
	public void TheItemScreensShortcutOpensItsTabWithTheItemFirst()
	{
		StartAsGuest();
		// Set before opening the store, these statics choose the tab and the item put first.
		CSStoreModuleScript.s_StoreType = CSStoreType.Item;
		CSStoreModuleScript.s_SelectItemID = "530030";

		m_Session.Execute("click Down/Store");

		string first = m_Session.Screen("Items/StoreItem(Clone)");
		Assert.Contains("Name \"Shield\"", first);
		Assert.Contains("Select <StoreSelect>", first);
		Assert.Contains("On <TabOn>", m_Session.Screen("Tabs/Item"));
	}

	[Fact]
	public void AGoldPurchaseEndsInTheStoresRefusalWithTheGoldUnchanged()
	{
		StartAsGuest();
		m_Session.Execute("click Down/Store");
		m_Session.Execute("click Tabs/Add");
		Assert.Equal(3, CountOf(m_Session.Screen("PurchasePanel(Clone)/Items"), "PurchaseItem(Clone)"));

		string refused = m_Session.Execute("click PurchaseItem(Clone)");

		Assert.Contains("Text \"Purchase failed.\"", refused);
		Assert.Equal(1000, CSPlayerData.Instance.Coin);
		Assert.Equal(MISSION_STATE.LOCK, CSMissionManager.Instance.GetDataByID(1001).m_State);
	}

	[Fact]
	public void AMyCardTradeAsksTheRegionAndGrantsNothing()
	{
		StartAsGuest();
		m_Session.Execute("click Up/Purchase");
		m_Session.Execute("click Tabs/MyCard");
		// s_Trades is static and keeps trades from earlier tests, so only the new entry is
		// checked.
		int trades = MyCard_SDK_Plugin.s_Trades.Count;

		Assert.Contains("Text \"Select your region.\"", m_Session.Execute("click PurchaseItem(Clone)"));
		m_Session.Execute("click Choose/YesBig");

		Assert.Equal(trades + 1, MyCard_SDK_Plugin.s_Trades.Count);
		// The new trade's Value is false, meaning it granted nothing; the gold stays 1000.
		Assert.False(MyCard_SDK_Plugin.s_Trades[trades].Value);
		Assert.Equal(1000, CSPlayerData.Instance.Coin);
	}

	[Fact]
	public void GoldComesOnlyFromTheServersReplyEvenForAPaidPurchase()
	{
		StartAsGuest();
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.PURCHASE_MODULE);
		// Running one second lets the module change finish before its buttons are clicked.
		Engine.Run(1f);
		GoogleIAB.s_Paid = true;

		m_Session.Execute("click PurchaseItem(Clone)");
		// Even a paid purchase leaves the gold unchanged until the server's reply comes.
		Assert.Equal(1000, CSPlayerData.Instance.Coin);

		Hashtable reply = new Hashtable();
		reply.Add("result", 0);
		reply.Add("nowgold", 1100);
		// A reply with result 0 sets the gold to nowgold (1100) and unlocks mission 1001.
		CSSocketClientManager.Instance.OnReceive("IAPBS2C", reply);
		Assert.Equal(1100, CSPlayerData.Instance.Coin);
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(1001).m_State);
	}

	[Fact]
	public void TwoMissionRewardsAreClaimedOneAfterTheOther()
	{
		StartAsGuest();
		m_Session.Execute("click Down/Store");
		m_Session.Execute("click StoreItem(Clone)/Gold");
		// Unlocking mission 1002 beside the 1006 the Gold buy unlocked puts 2 on the badge.
		CSMissionManager.Instance.UnLockMissionByID(1002, 1);
		Assert.Contains("Count \"2\"", m_Session.Screen("Down/Mission"));
		m_Session.Execute("click Down/Mission");

		m_Session.Execute("click MissionItem(Clone)");
		// The reward prompt must be closed before the next mission item can be claimed.
		m_Session.Execute("click Receive/OK");
		m_Session.Execute("click MissionItem(Clone)");

		Assert.Equal(MISSION_STATE.RECEIVED, CSMissionManager.Instance.GetDataByID(1006).m_State);
		Assert.Equal(MISSION_STATE.RECEIVED, CSMissionManager.Instance.GetDataByID(1002).m_State);
		// 5000 plus the rewards of both claims.
		Assert.Equal(5200, CSPlayerData.Instance.Ticket);
		m_Session.Execute("click BackBar/Back");
		Assert.DoesNotContain("Count", m_Session.Screen("Down/Mission"));
	}

	[Fact]
	public void EachSettingIsKeptAcrossARestart()
	{
		StartAsGuest();
		m_Session.Execute("click Up/Option");
		m_Session.Execute("click Music/Off");
		m_Session.Execute("click Sound/Off");
		m_Session.Execute("click Control/Gun");
		Assert.Contains("Music \"音樂\"", m_Session.Execute("click Language/Traditional"));
		m_Session.Execute("click Setting/Rename");
		m_Session.Execute("type Name/Input Bob");
		m_Session.Execute("click Name/OK");

		// A new offline session reads the saved settings; with an account saved it offers Login.
		string login = new Session().Start();

		Assert.Contains("Login \"Login\"", login);
		Assert.Equal("Traditional", Localization.instance.currentLanguage);
		Assert.False(CSPlayerData.Instance.GetMusic());
		Assert.False(CSPlayerData.Instance.GetSound());
		// Control/Gun is stored as 2.
		Assert.Equal(2, CSPlayerData.Instance.GetControl());
		Assert.Equal("Bob", CSPlayerData.Instance.GetLoginName());
	}

	[Fact]
	public void TheMusicSwitchPausesAndPlaysTheMusic()
	{
		StartAsGuest();
		m_Session.Execute("click Up/Option");

		m_Session.Execute("click Music/Off");
		Assert.DoesNotContain(GameObject.Find("Audio").GetComponents<AudioSource>(), s => s.isPlaying);
		m_Session.Execute("click Music/On");
		Assert.Contains(GameObject.Find("Audio").GetComponents<AudioSource>(), s => s.isPlaying);
	}

	[Fact]
	public void TheGyroscopeIsRefusedWithoutOne()
	{
		StartAsGuest();
		m_Session.Execute("click Up/Option");

		// The test host has no gyroscope, so the choice is refused and Touch (0) stays selected.
		m_Session.Execute("click Control/Gyro");

		Assert.Equal(0, CSPlayerData.Instance.GetControl());
		Assert.Contains("Selected", m_Session.Screen("Control/Touch"));
		Assert.DoesNotContain("Selected", m_Session.Screen("Control/Gyro"));
	}

	[Fact]
	public void TheRankScreenOpensAndBackReturnsToTheMainMenu()
	{
		StartAsGuest();
		string rank = m_Session.Execute("click Down/Rank");
		Assert.Contains("RankPanel(Clone)", rank);
		Assert.Contains("Title \"Ranking\"", rank);

		string back = m_Session.Execute("click BackBar/Back");

		Assert.DoesNotContain("RankPanel(Clone)", back);
		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.MAIN_MENU_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void TheWeaponScreenListsThePistolsAndCloses()
	{
		StartAsGuest();
		string weapons = m_Session.Execute("click Down/Weapon");
		Assert.Equal(2, CountOf(m_Session.Screen("WeaponPanel(Clone)"), "WeaponItem(Clone)"));
		Assert.Contains("Name \"Heavy Pistol\"", weapons);
		Assert.Contains("Ammo \"8/16\"", weapons);

		Assert.DoesNotContain("WeaponPanel(Clone)", m_Session.Execute("click Down/Main"));
	}

	[Fact]
	public void AWeaponIsLockedWhileTheLevelBeforeItsLockLevelHasNoScore()
	{
		StartAsGuest();
		// Clearing level 2's score and recomputing locks the weapon whose lock level comes after
		// it.
		CSLevelManager.Instance.GetDataByNumber(2).m_Score = 0;
		CSWeaponDataManager.Instance.UpdateIsLock();

		m_Session.Execute("click Down/Weapon");

		// The first weapon stays open while another item in the panel shows the lock.
		Assert.DoesNotContain("Lock", m_Session.Screen("WeaponItem(Clone)"));
		Assert.Contains("Lock <Lock>", m_Session.Screen("WeaponPanel(Clone)"));
	}
}
