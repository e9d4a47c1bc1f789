/*
 * Tests the start: a plain Session runs logos and tables up to the login screen, and Shown
 * receives every screen along the way. Further tests cover the Escape prompt, an unknown start
 * field passed to Host.Program.Main, an unknown module id, table lookups, and fades advanced with
 * Engine.Run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The start: logos, movie, data tables, the login screen, and the exit prompt.
public class StartTests : GameRun
{
	[Fact]
	public void StartShowsBothLogosThenTheLoginScreen()
	{
		List<string> shown = new List<string>();
		// The logos show only while the start runs, so they are caught through Shown rather than
		// in the final screen.
		m_Session.Shown = shown.Add;

		string screen = m_Session.Start();

		Assert.Contains(shown, s => s.Contains("LogoPanel_1(Clone)"));
		Assert.Contains(shown, s => s.Contains("LogoPanel(Clone)"));
		Assert.Contains("Guest \"Guest\" [button]", screen);
		Assert.Contains("Facebook \"Facebook\" [button]", screen);
		// With no saved account the login screen offers only Guest and Facebook.
		Assert.DoesNotContain("Login \"Login\"", screen);
		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void EscapeAsksBeforeQuittingAndNoClosesTheQuestion()
	{
		m_Session.Start();

		string asked = m_Session.Execute("key Escape");
		Assert.Contains("Text \"Exit the game?\"", asked);

		string closed = m_Session.Execute("click Choose/No");
		Assert.DoesNotContain("Exit the game?", closed);
		// Quit turns true only after Yes.
		Assert.False(m_Session.Quit);

		m_Session.Execute("key Escape");
		m_Session.Execute("click Choose/Yes");
		Assert.True(m_Session.Quit);
	}

	[Fact]
	public void AnUnknownStartFieldEndsTheStartWithOneLine()
	{
		int code = 0;

		// Main takes field=value start settings; an unknown field ends it with code 2 and a single
		// line beginning "! ".
		string output = Output(log => code = Host.Program.Main(new[] { "m_IsShowScreenLogg=true" }));

		Assert.Equal(2, code);
		Assert.Contains("! no field m_IsShowScreenLogg in the scene", output);
	}

	[Fact]
	public void AnUnknownModuleIsIgnored()
	{
		m_Session.Start();

		// MODULE_MAX names no module, so the current one stays the login module.
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.MODULE_MAX);

		Assert.Equal((int)CSGlobalEnum.MODULE_TYPE.LOGIN_MODULE, CSModuleControlScript.Instance.CurrentModule().ModuleID);
	}

	[Fact]
	public void TablesAreLoadedFromTheDataFiles()
	{
		m_Session.Start();

		Assert.Equal("Hero 1", CSRoleManager.Instance.GetDataByID("900001").m_Name);
		// An id missing from the table gives null.
		Assert.Null(CSRoleManager.Instance.GetDataByID("999999"));
		Assert.Equal(ITEM_TYPE.COIN, CSItemManager.Instance.GetDataByID("510010").m_Type);
	}

	[Fact]
	public void AFadeEndsInItsCallbackAndAnInterruptedOneNever()
	{
		m_Session.Start();
		int first = 0, second = 0;

		CSFadeSystemScript.Instance.FadeIn(() => first++, 1f);
		Engine.Run(0.5f);
		Assert.Equal(0, first);
		// Starting a FadeOut halfway through the 1-second FadeIn cuts it off, so the FadeIn
		// callback never runs.
		CSFadeSystemScript.Instance.FadeOut(() => second++, 1f);
		Engine.Run(1.2f);

		Assert.Equal(0, first);
		Assert.Equal(1, second);
		// After 1.2 s the 1-second FadeOut has ended: alpha 0 and no fade running.
		Assert.Equal(0f, CSFadeSystemScript.Instance.m_MyPanel.alpha);
		Assert.Equal(CSFadeSystemScript.FADE_TYPE.FADE_NONE, CSFadeSystemScript.FadeType);
	}

	[Fact]
	public void AFadeStartedByAFadesCallbackRunsWithItsTypeAndCallback()
	{
		m_Session.Start();
		int done = 0;

		// The FadeOut's callback starts a FadeIn; after the first 1.2 s the type must be FADE_IN,
		// so ending the old fade must not clear the type the new one set.
		CSFadeSystemScript.Instance.FadeOut(() => CSFadeSystemScript.Instance.FadeIn(() => done++, 1f), 1f);
		Engine.Run(1.2f);
		Assert.Equal(CSFadeSystemScript.FADE_TYPE.FADE_IN, CSFadeSystemScript.FadeType);
		Engine.Run(1.2f);

		Assert.Equal(1, done);
		Assert.Equal(CSFadeSystemScript.FADE_TYPE.FADE_NONE, CSFadeSystemScript.FadeType);
	}
}
