/*
 * Covers Facebook login, linking, invites and friends' pictures offline, plus the messages of the
 * external gun. The FACEBOOK_USER environment variable supplies the signed-in user and friends as
 * comma-separated id:name pairs. The constructor sets that variable before each test, and Dispose
 * clears it before running the base cleanup. Tests that need no signed-in user clear the variable
 * before the game reads it. Create signs up through a login button, and the asserts read back
 * singletons, posted requests, the log and the screen text.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

// Facebook login, linking, inviting and pictures (offline), and the bluetooth gun's messages.
public class FacebookGunTests : GameRun, IDisposable
{
	public FacebookGunTests()
	{
		// The first pair is the user, whose id becomes the login id. The others are the friends,
		// whose ids the invite's "to" field lists in order.
		Environment.SetEnvironmentVariable("FACEBOOK_USER", "100000000000009:Alice Lin,100000000000001:Bob,100000000000002:Carol");
	}

	/// <summary>
	/// Because this class implements IDisposable again, xUnit's disposal reaches this explicit
	/// method. It clears the variable and then calls the base Dispose, which deletes the data
	/// folder.
	/// </summary>
	void IDisposable.Dispose()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		Dispose();
	}

	void Create(string login)
	{
		SignUp(m_Session, login, null, "Role1");
	}

	[Fact]
	public void FacebookLoginReachesTheMapWithTheUsersName()
	{
		Create("Facebook");

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		Assert.Contains("Name \"Alice Lin\"", m_Session.Screen("Up"));
		Assert.Equal(CSLoginType.Facebook, CSPlayerData.Instance.GetLoginType());
		Assert.Equal("100000000000009", CSPlayerData.Instance.GetLoginID());
	}

	[Fact]
	public void WithNoUserSignedInTheFacebookLoginFails()
	{
		// Cleared before Start, so the Facebook button finds no user.
		Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		m_Session.Start();

		string screen = m_Session.Execute("click Buttons/Facebook");

		Assert.Contains("Text \"Facebook login failed.\"", screen);
		Assert.Contains("Guest \"Guest\" [button]", screen);
		Assert.Null(CSPlayerData.Instance.GetLoginID());
	}

	[Fact]
	public void TheSettingsLinkAGuestToFacebook()
	{
		Create("Guest");
		m_Session.Execute("click Up/Option");
		// A guest's settings show no Invite button until the account is linked.
		Assert.DoesNotContain("Invite", m_Session.Screen("Setting"));

		string screen = m_Session.Execute("click Setting/Link");

		Assert.Contains("Text \"Your account is now linked to Facebook.\"", screen);
		Assert.Contains("Invite \"Invite friends\" [button]", m_Session.Screen("Setting"));
		Assert.DoesNotContain("Link", m_Session.Screen("Setting"));
		Assert.Equal(CSLoginType.Facebook, CSPlayerData.Instance.GetLoginType());
	}

	[Fact]
	public void AFailedSignInLeavesTheGuestUnlinked()
	{
		Create("Guest");
		m_Session.Execute("click Up/Option");
		// Cleared after the settings open, so only the sign-in behind the Link button fails.
		Environment.SetEnvironmentVariable("FACEBOOK_USER", null);

		string screen = m_Session.Execute("click Setting/Link");

		Assert.Contains("Text \"Facebook login failed.\"", screen);
		Assert.Contains("Link \"Link Facebook\" [button]", m_Session.Screen("Setting"));
		Assert.Equal(CSLoginType.Normal, CSPlayerData.Instance.GetLoginType());
	}

	[Fact]
	public void TheMapsInviteButtonSendsTheAppRequestToTheFriends()
	{
		Create("Facebook");
		m_Session.Execute("click 400101/MapItem(Clone)");

		// The game logs each friend's id that it reports (the dialog's answer also holds the request's id).
		string log = Output(_ => m_Session.Execute("click Rank/Invite"));

		// The invite is the last request recorded.
		var request = Facebook.s_Posts[Facebook.s_Posts.Count - 1];
		Assert.Equal(CSFacebookScript.facebookId, request["app_id"]);
		Assert.Equal("Come and play with me!", request["message"]);
		Assert.Equal("100000000000001,100000000000002", request["to"]);
		Assert.Equal("InviteFriendsComplete !!", CSLog.Instance.m_LogLabel.text);
		// The friend ids are logged one per line, before the completion line.
		Assert.Contains("\n100000000000001\n100000000000002\nInviteFriendsComplete !!", log);
	}

	[Fact]
	public void FriendsPicturesShowOnTheirLevels()
	{
		Create("Facebook");

		// A level a friend has reached shows that friend's picture, keyed by id, and a level with
		// no friend shows no Friends entry.
		Assert.Contains("2 <texture 100000000000002>", m_Session.Screen("400301/MapItem(Clone)"));
		Assert.Contains("1 <texture 1000000003>", m_Session.Screen("400101/MapItem(Clone)"));
		Assert.DoesNotContain("Friends", m_Session.Screen("400201/MapItem(Clone)"));
	}

	[Fact]
	public void AGuestHasNoFriendsPicturesNorInviteButton()
	{
		Create("Guest");

		Assert.DoesNotContain("Friends", m_Session.Screen("400301/MapItem(Clone)"));
		Assert.DoesNotContain("Invite", m_Session.Execute("click 400101/MapItem(Clone)"));
	}

	[Fact]
	public void TheGunsMessagesConnectFireAndDisconnect()
	{
		Session gun = new Session("IsUseExternalGun=true");
		gun.Start();

		gun.Execute("send ExternalAccessory AccessoryConnected gun");
		Assert.True(ExternalAccessory.m_isConnected);
		// The console is captured by hand around the fire message alone and restored straight
		// after it.
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		gun.Execute("send ExternalAccessory FireCommand 1");
		Console.SetOut(console);
		Assert.Contains("Press Fire command : KEY_DOWN !", log.ToString());
		gun.Execute("send ExternalAccessory AccessoryDisconnected gun");
		Assert.False(ExternalAccessory.m_isConnected);
	}

	[Fact]
	public void WithoutTheGunSettingTheAccessoryIsOff()
	{
		m_Session.Start();

		// Find throws ArgumentException when no object has that path, so without the setting the
		// accessory object is never placed.
		Assert.Throws<ArgumentException>(() => m_Session.Find("ExternalAccessory"));
		Assert.False(ExternalAccessory.m_isConnected);
	}

	[Fact]
	public void AFriendsFaceOnAZombieExplodesUnderTheChainsaw()
	{
		Create("Facebook");
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		m_Session.Execute("wait 12");
		// Single throws unless exactly one living zombie root shows its head graph after 12
		// seconds.
		GameObject face = System.Linq.Enumerable.Single(Engine.Roots, r => r.GetComponent<CSZombieBaseScript>() != null && r.GetComponent<CSZombieBaseScript>().m_HeadGraph.activeSelf).GetComponent<CSZombieBaseScript>().m_HeadGraph;
		Assert.NotNull(face.renderer.material.mainTexture);

		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		m_Session.Execute("click GamePlayPanel(Clone)/Right");
		bool exploded = false;
		// Run on each screen the session shows. The |= keeps the flag true once the exploded head
		// has been seen, even if a later frame no longer holds it.
		m_Session.Shown = screen => exploded |= System.Linq.Enumerable.Any(Engine.Roots, r => r.name == "HeadGraph (Exploded)" && r.layer == 10);
		m_Session.Execute("press Fire");
		// Tries for at most 20 seconds.
		for (int i = 0; i < 20 && !exploded; i++)
		{
			// The view turns up to the face (the head's height), which the chainsaw reaches once the zombie is near;
			// held level, the chainsaw may kill the body first.
			Aim(m_Session, face.transform.parent.position + new Vector3(0f, 1.65f, 0f));
			m_Session.Execute("wait 1");
		}
		// Cleared so that later commands no longer run the check.
		m_Session.Shown = null;

		Assert.True(exploded);
		Assert.False(face.activeSelf);
	}

	[Fact]
	public void AFacebookPlayersResultsOfferTheShareButton()
	{
		Create("Facebook");
		m_Session.Execute("click 400101/MapItem(Clone)");
		m_Session.Execute("click Level/Begin");
		// A run of 150 seconds with no fighting lasts long enough for the die slot to appear.
		m_Session.Execute("wait 150");
		m_Session.Execute("click DieSlot");

		m_Session.Execute("click BackBar/Back");

		Assert.Contains("Share \"Share\" [button]", m_Session.Execute("wait 5"));
	}

	// Signed out of Facebook on the device, a Facebook player's next start logs in; the friends request fails
	// with no result, and the game goes on with no friends.
	[Fact]
	public void SignedOutOfFacebookAFacebookPlayersNextStartLogsIn()
	{
		Create("Facebook");
		Environment.SetEnvironmentVariable("FACEBOOK_USER", null);
		// A new session shares the data folder set by GameRun, so it finds the saved Facebook
		// account.
		Session again = new Session();

		string log = Output(_ => { again.Start(); again.Execute("click Buttons/Login"); });

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
		// No NullReferenceException in the log shows that the failed friends request, which has no
		// result, is handled.
		Assert.DoesNotContain("NullReferenceException", log);
		Assert.Equal("GetFriendsComplete !!", CSLog.Instance.m_LogLabel.text);
	}
}
