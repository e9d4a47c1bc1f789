/*
 * Drives the settings dialog. Start shows the settings page and sets each switch from saved player
 * data, and each switch's callback writes its change back to CSPlayerData. Music and sound are
 * stored as booleans and shown as switch positions 0 and 1, while control and language are stored
 * as ints. A second page edits the player name: ClickRename and ClickNameButton swap the active
 * page and replay the open animation. Instance points at the panel whose Awake ran last.
 */
using UnityEngine;

public class CSSettingPanel : MonoBehaviour
{
	private static CSSettingPanel s_Instance;
	public CSSettingSwitch m_MusicSwitch;
	public CSSettingSwitch m_AudioSwitch;
	public CSSettingSwitch m_ControlSwitch;
	public CSSettingSwitch m_LanguageSwitch;
	public UILabel m_NameLabel;

	public UIPanel m_PanelSetting;
	public UIPanel m_PanelName;

	public static CSSettingPanel Instance
	{
		get
		{
			return s_Instance;
		}
	}

	private void Awake()
	{
		s_Instance = this;
	}
	
	private void Start()
	{
		m_PanelSetting.gameObject.SetActive(true);
		m_PanelName.gameObject.SetActive(false);

		CSCommonFunctionScript.AlphaAndScale(m_PanelSetting, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);

		if (!CSPlayerData.Instance.GetMusic())
        {
            m_MusicSwitch.SetData(0, ClickMusic);
        }
        else
        {
                m_MusicSwitch.SetData(1, ClickMusic);
        }

		if (!CSPlayerData.Instance.GetSound())
		{
			m_AudioSwitch.SetData(0, ClickAudio);
		}
		else
		{
			m_AudioSwitch.SetData(1, ClickAudio);
		}

		m_ControlSwitch.SetData(CSPlayerData.Instance.GetControl(), ClickGyro);
		// The switch position is the current language's enum value as an int, the same number
		// ClickLanguage passes on.
		int _LanguageType = (int)CSStringTableManagerScript.Instance.m_DirectPoint;
		m_LanguageSwitch.SetData(_LanguageType, ClickLanguage);
    }

	public void Close()
	{
		// Destroys the whole dialog object, not just this component.
		GameObject.Destroy(this.gameObject);
	}

	private void ClickMusic(int Type)
	{
        // Position 0 turns music off, and any other position turns it on.
        if (Type == 0)
        {
            CSPlayerData.Instance.SaveMusic(false);
        }
        else
        {
            CSPlayerData.Instance.SaveMusic(true);
        }
		
	}

	private void ClickAudio(int Type)
	{
        if (Type == 0)
        {
            CSPlayerData.Instance.SaveSound(false);
        }
        else
        {
            CSPlayerData.Instance.SaveSound(true);
        }
		
	}

	private void ClickGyro(int Type)
	{
		// Positions 0 and 2 are saved directly. Position 1 is saved only when the device reports a
		// gyroscope, and any other value is ignored.
		if (Type == 0)
		{
			CSPlayerData.Instance.SaveControl(0);
		}
		else if (Type == 1)
		{
			bool _IsSupportGyro = SystemInfo.supportsGyroscope;

			if (_IsSupportGyro)
			{
				// ClickNoCallback sets the switch without calling ClickGyro again.
				m_ControlSwitch.ClickNoCallback(1);
				CSPlayerData.Instance.SaveControl(1);
			}
			else
			{
				// Without a gyroscope the switch returns to the saved control, and nothing is
				// saved.
				m_ControlSwitch.ClickNoCallback(CSPlayerData.Instance.GetControl());
			}
		}
		else if (Type == 2)
		{
			CSPlayerData.Instance.SaveControl(2);
		}
	}

	private void ClickLanguage(int Type)
	{
		// The language is applied first, then saved.
		CSStringTableManagerScript.Instance.SetLanguage(Type, true);
		CSPlayerData.Instance.SaveLanguage(Type);
	}

	private void ClickRename()
	{
		// The name page starts from the current player name.
		m_NameLabel.text = CSPlayerData.Instance.PlayerName;

		m_PanelSetting.gameObject.SetActive(false);
		m_PanelName.gameObject.SetActive(true);

		CSCommonFunctionScript.AlphaAndScale(m_PanelName, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
	}

	private void ClickNameButton()
	{
		// Whatever the label holds is saved as the new name.
		CSPlayerData.Instance.ChangeName(m_NameLabel.text);

		m_PanelSetting.gameObject.SetActive(true);
		m_PanelName.gameObject.SetActive(false);

		CSCommonFunctionScript.AlphaAndScale(m_PanelSetting, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
	}
}
