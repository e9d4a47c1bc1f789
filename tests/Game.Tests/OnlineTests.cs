using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using Host;
using UnityEngine;
using Xunit;

// The stand-in server (stubs/Server) for the tests that need it: started here unless one already
// listens (.ci/run starts one), stopped after them.
public class ServerRun : IDisposable
{
	/// <summary>
	/// Shared by every Get call; Get blocks on Result, so a test waits synchronously for each HTTP
	/// answer.
	/// </summary>
	static readonly HttpClient s_Http = new HttpClient();
	/// <summary>
	/// Stays null when a server was already listening, so Dispose leaves a server it did not start
	/// running.
	/// </summary>
	readonly Action m_Stop;

	public ServerRun()
	{
		try
		{
			// Connecting and closing at once only probes the port; a SocketException means nothing
			// listens there yet.
			new TcpClient("127.0.0.1", Server.Program.k_GamePort).Close();
		}
		catch (SocketException)
		{
			// Start returns the action that stops the server it started, kept for Dispose.
			m_Stop = Server.Program.Start();
		}
	}

	public void Dispose()
	{
		if (m_Stop != null)
		{
			m_Stop();
		}
	}

	public static string Get(string path)
	{
		// The path is appended right after the port, so it must begin with "/"; a failed request
		// surfaces from Result as an exception inside the test.
		return s_Http.GetStringAsync("http://127.0.0.1:" + Server.Program.k_HttpPort + path).Result;
	}

	// How many times the HTTP services were asked for path.
	public static int Asked(string path)
	{
		// Each /status line is a path, a space and a count, e.g. "/west/ZFC.mp4 3" yields 3;
		// matching the trailing space keeps "/a" from matching "/ab 5".
		foreach (string line in Get("/status").Split('\n'))
		{
			if (line.StartsWith(path + " "))
			{
				return int.Parse(line.Substring(path.Length + 1));
			}
		}
		// A path never requested has no line, so tests compare counts before and after rather than
		// absolute values, since the server outlives single tests.
		return 0;
	}
}

/// <summary>
/// The collection name ties ServerRun to every class marked [Collection("Server")]; xunit creates
/// that fixture once for all of them and does not run those classes in parallel.
/// </summary>
[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerRun>
{
}

// Online mode against the stand-in server: login and the data chain, a second start, the logger,
// SOAP, the movie download and asset bundles; the store, slot, missions, role feed and gold purchase
// keep what they change on the server.
[Collection("Server")]
public class OnlineTests : GameRun
{
	/// <summary>
	/// xunit builds a new class instance for each test, so every test gets its own "online"
	/// session.
	/// </summary>
	readonly Session m_Online = new Session("online");

	// A second start on the same device logging in again: what it shows comes from the server.
	static Session Restart()
	{
		// The fresh session logs in with the account the first one saved on this device, so
		// whatever it shows has come back from the server.
		Session again = new Session("online");
		again.Start();
		again.Execute("click Buttons/Login");
		return again;
	}

	static int Count(string id)
	{
		// Reads the item table as the most recent login filled it, so after Restart it reflects
		// the server's record.
		return CSItemManager.Instance.GetDataByID(id).m_NowUserAmount;
	}

	static string Items()
	{
		// Joins every item's amount in the dictionary's order into one string, used as a
		// fingerprint that changes when any amount changes.
		return string.Join(",", CSItemManager.Instance.GetAllData().Values.Select(i => i.m_NowUserAmount));
	}

	static int Module()
	{
		return CSModuleControlScript.Instance.CurrentModule().ModuleID;
	}

	[Fact]
	public void AGuestOnlineIsCreatedOnTheServerAndReachesTheMapWithItsData()
	{
		CreateGuest(m_Online, "Alice", "Role2");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, Module());
		Assert.Contains("Name \"Alice\"", m_Online.Screen("Up"));
		Assert.Contains("Ticket \"5000\"", m_Online.Screen("Up"));
		Assert.Equal(10, CSItemManager.Instance.GetDataByID("560010").m_NowUserAmount);
		// Asks the server itself for this account's record, so the check covers the server's copy
		// of the name and the 1000 gold, not only the screen.
		Assert.Contains("\"role_name\":\"Alice\",\"gold\":1000", Soap("getUserData", "{\"uid\":\"" + CSPlayerData.Instance.GetLoginID() + "\"}"));
	}

	[Fact]
	public void ASecondStartLogsTheSameAccountInWithWhatTheServerKept()
	{
		CreateGuest(m_Online, "Alice", "Role2");
		string id = CSPlayerData.Instance.GetLoginID();
		// The rename happens only in the first session; Bob showing in the second proves the new
		// name reached the server.
		m_Online.Execute("type Up/Name Bob");

		Session again = new Session("online");
		again.Start();
		again.Execute("click Buttons/Login");

		Assert.Equal(id, CSPlayerData.Instance.GetLoginID());
		// The role picked as Role2 at creation must come back from the server as role 900002.
		Assert.Equal("900002", CSPlayerData.Instance.Role);
		Assert.Contains("Name \"Bob\"", again.Screen("Up"));
		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, Module());
	}

	[Fact]
	public void AWrongPasswordIsRefusedAndTheLoginScreenStays()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		// Only the locally saved password is changed, so the second start sends the wrong one for
		// an account the server knows.
		CSPlayerData.Instance.SaveLoginPassword("wrong");

		Session again = new Session("online");
		again.Start();
		string screen = again.Execute("click Buttons/Login");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE, Module());
		Assert.Contains("Login \"Login\" [button]", screen);
		// Without a login the top bar ("Up") never appears.
		Assert.DoesNotContain("Up", screen);
	}

	[Fact]
	public void TheLoggerReceivesTheLoginAndTheStoreEntry()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Down/Store");

		string logs = ServerRun.Get("/Logger");
		// The app_id is empty and the time value is left unchecked, so only the text up to "time="
		// must match.
		Assert.Contains("log_login app_id= user_id=" + CSPlayerData.Instance.GetLoginID() + " user_level=1 time=", logs);
		Assert.Contains("log_access_game_store app_id= user_id=" + CSPlayerData.Instance.GetLoginID() + " time=", logs);
	}

	[Fact]
	public void AStorePurchaseIsKeptByTheServer()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Down/Store");
		m_Online.Execute("click Tabs/Capsule");
		m_Online.Execute("click StoreItem(Clone)/Silver");

		Session again = Restart();

		// 5000 tickets before the Silver buy, 4500 after, and item 550010 goes from 10 to 11, both
		// read back after a new login.
		Assert.Contains("Ticket \"4500\"", again.Screen("Up"));
		Assert.Equal(11, Count("550010"));
	}

	[Fact]
	public void ASlotSpinIsKeptByTheServer()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Down/Slot");
		// Fingerprints before and after the spin must differ, and the restarted session must show
		// exactly the after state.
		string before = Items();
		m_Online.Execute("click Start");
		string won = Items();
		Assert.NotEqual(before, won);

		Session again = Restart();

		// One spin costs 100 coins: 1000 becomes 900.
		Assert.Contains("Coin \"900\"", again.Screen("Up"));
		Assert.Equal(won, Items());
	}

	[Fact]
	public void AMissionClaimIsKeptByTheServer()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Down/Store");
		// The Gold buy unlocks mission 1006, which the mission item then claims.
		m_Online.Execute("click StoreItem(Clone)/Gold");
		m_Online.Execute("click Down/Mission");
		m_Online.Execute("click MissionItem(Clone)");

		Session again = Restart();

		Assert.Equal(MISSION_STATE.RECEIVED, CSMissionManager.Instance.GetDataByID(1006).m_State);
		Assert.Contains("Ticket \"5100\"", again.Screen("Up"));
		// No "Count" badge on the mission button means no unclaimed mission is left.
		Assert.DoesNotContain("Count", again.Screen("Down/Mission"));
	}

	[Fact]
	public void ARoleFeedIsKeptByTheServer()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Down/Role");
		m_Online.Execute("click Upgrade");
		m_Online.Execute("click Feed/Add");
		m_Online.Execute("click Feed/Done");

		Session again = Restart();

		again.Execute("click Down/Role");
		Assert.Contains("Value \"12\"", again.Screen("Stats/STR"));
		// Feeding uses one of item 550010 (10 becomes 9) and raises STR to 12, both kept across
		// the restart.
		Assert.Equal(9, Count("550010"));
	}

	[Fact]
	public void AGoldPurchaseIsRefusedByTheStoreAndTheServerKeepsTheGold()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Up/Purchase");

		// Without GoogleIAB.s_Paid the store's purchase fails, so neither the game nor the server
		// may change the gold.
		Assert.Contains("Text \"Purchase failed.\"", m_Online.Execute("click PurchaseItem(Clone)"));

		Assert.Equal(1000, CSPlayerData.Instance.Coin);
		Assert.Contains("\"gold\":1000", Soap("getUserData", "{\"uid\":\"" + CSPlayerData.Instance.GetLoginID() + "\"}"));
	}

	[Fact]
	public void APaidPurchaseOnlineIsCreditedByTheServer()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		m_Online.Execute("click Up/Purchase");
		// This static flag makes the next store purchase succeed.
		GoogleIAB.s_Paid = true;

		m_Online.Execute("click PurchaseItem(Clone)");
		// The exact credit is not fixed here; the test only needs it above 1000 and the same after
		// a restart.
		int gold = CSPlayerData.Instance.Coin;
		// A successful paid purchase unlocks mission 1001.
		Assert.Equal(MISSION_STATE.UNLOCK, CSMissionManager.Instance.GetDataByID(1001).m_State);

		Assert.Contains("Coin \"" + gold + "\"", Restart().Screen("Up"));
		Assert.True(gold > 1000);
	}

	// What the SOAP service answered (or the fault reported) to the request that start sends.
	static string Soap(Action start)
	{
		string heard = null;
		// heard stays null until the event fires; it gets the operation plus the response, or the
		// error when the response is null.
		Action<string, string, string> answer = (op, response, error) => heard = op + " " + (response ?? error);
		// Subscribing before start runs keeps an answer that arrives during start from being
		// missed.
		CSSOAPRequestor.Instance.OnServerResponse += answer;
		start();
		// Up to 10000 steps with 1 ms sleeps, roughly ten seconds or more; if no answer comes,
		// Soap returns null and the caller's assertion fails.
		for (int i = 0; i < 10000 && heard == null; i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(1);
		}
		// Unsubscribing stops later answers from writing into this call's local.
		CSSOAPRequestor.Instance.OnServerResponse -= answer;
		return heard;
	}

	static string Soap(string operation, string data)
	{
		return Soap(() => CSSOAPRequestor.Instance.SendRequest(operation, data));
	}

	[Fact]
	public void TheSoapTestSceneStartsOnItsOwnGetsAnAnswerAndAnUnknownOperationAFault()
	{
		string answer = Output(log =>
		{
			// The SOAPTest scene sends its own getUserData request on start; the loop steps the
			// engine until the log shows its response.
			new Session("SOAPTest").Start();
			for (int i = 0; i < 10000 && !log.ToString().Contains("response:"); i++)
			{
				Engine.Step();
				System.Threading.Thread.Sleep(1);
			}
		});

		Assert.Contains("functionName:getUserData\nresponse:{\"uid\":\"YOUR_TEST_UID\",\"logs\":0,\"last_login\":\"\"}", answer);
		// The unknown operation comes back as the fault code and message joined by a comma.
		Assert.Equal("getUserInfo faultcode:soap:Client, Unknown operation: getUserInfo", Soap("getUserInfo", "{}"));
	}

	[Fact]
	public void WithDownloadOnTheMovieIsFetchedOnceAndThenPlayedFromItsFile()
	{
		// Taken before the starts because the shared server's counter includes earlier requests.
		int fetched = ServerRun.Asked("/west/ZFC.mp4");
		string file = Path.Combine(Application.persistentDataPath, "ZFC.mp4");

		new Session("movie").Start();
		// The second start finds the saved file and must not fetch again, hence exactly one more
		// request.
		new Session("movie").Start();

		Assert.Equal(fetched + 1, ServerRun.Asked("/west/ZFC.mp4"));
		// The saved file must hold the same text the server serves for that path.
		Assert.Equal(ServerRun.Get("/west/ZFC.mp4"), File.ReadAllText(file));
	}

	[Fact]
	public void WithBundlesTheLoadingModuleLoadsThemOnceAndTheMapBeginsTheFirstLevel()
	{
		int fetched = ServerRun.Asked("/Android/data.unity3d");

		// Only the first start's login screen is checked; the second session creates the guest,
		// and the bundle is fetched once across both starts.
		string screen = new Session("bundles").Start();
		Session bundles = new Session("bundles");
		CreateGuest(bundles, null, "Role1");

		Assert.Contains("Guest \"Guest\" [button]", screen);
		Assert.Equal(fetched + 1, ServerRun.Asked("/Android/data.unity3d"));
		// The role name comes from the table data loaded from the bundle.
		Assert.Equal("Hero 1", CSRoleManager.Instance.GetDataByID("900001").m_Name);
		bundles.Execute("click 400101/MapItem(Clone)");
		bundles.Execute("click Level/Begin");
		bundles.Execute("click Fire");
		// After one shot the ammo shows 9.
		Assert.Contains("Ammo \"9\"", bundles.Screen("GamePlayPanel(Clone)"));
	}

	// The movie's folder has the new version's number before the movie itself: the first start gets no movie and
	// keeps no file; the next start, with the movie there, fetches it.
	[Fact]
	public void AMovieThatFailsToComeIsFetchedAtTheNextStart()
	{
		// A temporary folder serves as the download site, passed to the session as the start field
		// downloadUrl.
		string site = Directory.CreateTempSubdirectory("movie-site").FullName;
		// The trailing "/" makes the file URI a folder, so file names resolve inside it.
		string url = "downloadUrl=" + new Uri(site + "/").AbsoluteUri;
		string file = Path.Combine(Application.persistentDataPath, "ZFC.mp4");
		// Only the version file exists at first, so the first start's fetch of the movie fails.
		File.WriteAllText(Path.Combine(site, "MovieVersion.txt"), "1\n");

		new Session("movie", url).Start();
		Assert.False(File.Exists(file));

		File.WriteAllText(Path.Combine(site, "ZFC.mp4"), "ZFC.mp4 movie, version 1\n");
		new Session("movie", url).Start();
		// Deleted before the last assertion so a failing check does not leave the folder behind.
		Directory.Delete(site, true);
		Assert.Equal("ZFC.mp4 movie, version 1\n", File.ReadAllText(file));
	}

	// Two SOAP requests out at once: each answer comes under its own operation.
	[Fact]
	public void TwoSoapRequestsOutAtOnceAreEachAnsweredUnderTheirOwnOperation()
	{
		m_Session.Start();
		System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
		// Both answers land in one list through the same handler.
		CSSOAPRequestor.Instance.OnServerResponse += (op, response, error) => heard.Add(op + " " + (response ?? error));

		CSSOAPRequestor.Instance.SendRequest("getUserData", "{\"uid\":\"YOUR_TEST_UID\"}");
		CSSOAPRequestor.Instance.SendRequest("getUserInfo", "{}");
		// Steps until both requests are answered or about ten seconds have passed.
		for (int i = 0; i < 10000 && heard.Count < 2; i++)
		{
			Engine.Step();
			System.Threading.Thread.Sleep(1);
		}

		// Sorted first because the two answers may arrive in either order.
		Assert.Equal(new[] { "getUserData {\"uid\":\"YOUR_TEST_UID\",\"logs\":0,\"last_login\":\"\"}", "getUserInfo faultcode:soap:Client, Unknown operation: getUserInfo" }, heard.OrderBy(h => h));
	}

	// The account logged in on another device: the server drops this device's connection; the game's next request
	// connects again and, after the login the game sends again, goes out again.
	[Fact]
	public void AfterTheServerDropsTheConnectionTheNextRequestConnectsAgain()
	{
		CreateGuest(m_Online, "Alice", "Role1");
		// A second raw client on the game port logs in as the same account, standing for the other
		// device.
		using (TcpClient other = new TcpClient("127.0.0.1", Server.Program.k_GamePort))
		{
			byte[] login = System.Text.Encoding.UTF8.GetBytes("{\"methodName\":\"loginC2S\",\"paramObject\":{\"account\":\"" + CSPlayerData.Instance.GetLoginID() + "\",\"password\":\"" + CSPlayerData.Instance.GetLoginPassword() + "\",\"type\":1}}");
			// The frame header is four bytes: two zeros, then the body length in two big-endian
			// bytes; e.g. a 300-byte body gives 0, 0, 1, 44, so bodies must stay under 65536
			// bytes.
			other.GetStream().Write(new byte[] { 0, 0, (byte)(login.Length >> 8), (byte)login.Length }, 0, 4);
			other.GetStream().Write(login, 0, login.Length);
			// Reading one byte blocks until the server answers, so the login is handled before
			// this client closes; the reply starts with 0, like the header this test writes.
			Assert.Equal(0, other.GetStream().ReadByte());
		}
		m_Online.Execute("click Down/Store");

		// The Gold buy is the game's first request after the drop; the captured log shows its
		// reply came back.
		string log = Output(_ => m_Online.Execute("click StoreItem(Clone)/Gold"));

		Assert.True(CSSocketClient.Instance.Connected());
		Assert.Contains("receive:{\"methodName\":\"buyItemS2C\"", log);
	}
}
