using System;
using System.Threading;
using Host;
using Xunit;

// Facebook online: the login, linking a guest and the invite reward against the stand-in server.
[Collection("Server")]
public class FacebookOnlineTests : GameRun, IDisposable
{
	readonly Session m_Online = new Session("online");

	public FacebookOnlineTests()
	{
		// A user of this run only: the server keeps accounts while it runs.
		Environment.SetEnvironmentVariable("FACEBOOK_USER", DateTime.UtcNow.Ticks + ":Alice Lin," + (DateTime.UtcNow.Ticks + 1) + ":Bob");
	}

	void IDisposable.Dispose()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		Dispose();
	}

	// The server answers in real time: on a busy machine a reply may come seconds later, so frames and real time
	// pass together until the game has it (30 s at most).
	bool Until(Func<bool> reached)
	{
		for (int i = 0; i < 300 && !reached(); i++)
		{
			Thread.Sleep(100);
			m_Online.Execute("wait 0.1");
		}
		return reached();
	}

	bool Shows(string path)
	{
		try
		{
			return m_Online.Find(path) != null;
		}
		catch (ArgumentException)
		{
			return false;
		}
	}

	void Click(string path)
	{
		Until(() => Shows(path));
		m_Online.Execute("click " + path);
	}

	void Create(string login)
	{
		m_Online.Start();
		Click("Buttons/" + login);
		Click("NamePage/OK");
		Click("Roles/Role1");
		Click("RolePage/OK");
		Until(() => CSModuleControlScript.Instance.CurrentModule().ModuleID == (int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
	}

	[Fact]
	public void FacebookLoginOnlineReachesTheMapWithTheUsersName()
	{
		Create("Facebook");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.Contains("Name \"Alice Lin\"", m_Online.Screen("Up"));
		Assert.Equal(CSLoginType.Facebook, CSPlayerData.Instance.GetLoginType());
	}

	[Fact]
	public void TheSettingsLinkAGuestOnTheServer()
	{
		Create("Guest");
		Click("Up/Option");

		Click("Setting/Link");

		Assert.True(Until(() => m_Online.Screen(null).Contains("Text \"Your account is now linked to Facebook.\"")));
		Assert.Equal(CSLoginType.Facebook, CSPlayerData.Instance.GetLoginType());
	}

	[Fact]
	public void InvitingFriendsOnlineBringsTheReward()
	{
		Create("Facebook");
		int held = CSItemManager.Instance.GetDataByID("530010").m_NowUserAmount;
		Click("Up/Option");

		Click("Setting/Invite");

		Assert.True(Until(() => CSItemManager.Instance.GetDataByID("530010").m_NowUserAmount == held + 1));
	}

	// Facebook's answers make the game send while a reply of the server waits unread: that socket is not broken.
	[Fact]
	public void ASendWithAReplyNotYetReadGoesOut()
	{
		Create("Guest");
		CSSocketClient.Instance.SendData("getPlayerDataC2S");
		for (int i = 0; i < 100 && CSSocketClient.Instance.m_Client.Available == 0; i++)
		{
			Thread.Sleep(50);
		}

		Assert.True(CSSocketClient.Instance.SendData("getPlayerDataC2S"));
	}
}
