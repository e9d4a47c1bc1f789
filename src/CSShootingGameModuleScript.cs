/*
 * Marks entry to and exit from the shooting game. DoFirstRun switches to music 1, turns off the
 * main camera's AudioListener and hides the menu background, and DoLastRun undoes each of these.
 */
using UnityEngine;

public class CSShootingGameModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.GAME_MODULE;

	private void Awake()
	{
		m_ModuleID = (int)m_ModuleType;
	}

	public override void Initial()
	{

	}

	public override void Destroy()
	{

	}

	public override void DoFirstRun()
	{
        CSAudioManager.ChangeMusic(1, true);
		// Camera.main must carry an AudioListener; otherwise GetComponent returns null and this
		// line throws.
		Camera.main.GetComponent<AudioListener>().enabled = false;

        CSMenuPanelManager.Instance.SetBackgroundActive(false);
    }

	public override void DoLastRun()
	{
        CSAudioManager.ChangeMusic(0, true);
        Camera.main.GetComponent<AudioListener>().enabled = true;

        CSMenuPanelManager.Instance.SetBackgroundActive(true);
    }

	public override void DoRun()
	{

	}
}
