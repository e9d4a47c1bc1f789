/*
 * Keeps the current language as a STRING_LANGUAGE value. Its integer value indexes Localization's
 * language list, each string's content list and the font array, so those orders must match the
 * enum. Start applies the language stored in CSPlayerData, and SetLanguage or the static
 * ChangeLanguage switch it later.
 */
using UnityEngine;
using System.Collections;

public enum STRING_LANGUAGE
{
    TRADITIONAL,
    SIMPLIFIED,
    ENGLISH,
    JAPANESE,
}

public class CSStringTableManagerScript : MonoBehaviour {

    public STRING_LANGUAGE m_DirectPoint = STRING_LANGUAGE.ENGLISH;
    private static CSStringTableManagerScript s_instance;

    public static CSStringTableManagerScript Instance
    {
        get
        {
            if (s_instance == null)
            {
                // This only logs an error; the getter still returns null when no instance has
                // woken yet.
                Debug.LogError("You Must Add This Script To GameObject");
            }
            return s_instance;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        int point = CSPlayerData.Instance.GetLanguage();
        m_DirectPoint = (STRING_LANGUAGE)point;
        DoChangeLanguage(m_DirectPoint);
    }	

	public void DoChangeLanguage(STRING_LANGUAGE language)
	{
		Debug.Log("Set Language "+(int)language);
		m_DirectPoint = language;
		Localization.instance.currentLanguage = Localization.instance.languages[(int)m_DirectPoint].name;
	}

	public static void ChangeLanguage(STRING_LANGUAGE language)
	{
		if (s_instance)
		{
			s_instance.DoChangeLanguage(language);
		}
	}

    public string GetString(ArrayList StringData)
	{
		int index = (int)m_DirectPoint;
        // Falls back to entry 0 when the list is too short. With 2 entries and ENGLISH (2)
        // selected, entry 0 is returned.
        if (index < StringData.Count)
            return StringData[index] as string;
		else
            return StringData[0] as string;
	}

    public void SetLanguage(int DirectPoint, bool IsChangeModule = true)
    {
        if (DirectPoint == (int)STRING_LANGUAGE.JAPANESE)
        {
            DirectPoint = (int)STRING_LANGUAGE.TRADITIONAL; //Debug : 沒有寫出日文
        }
        m_DirectPoint = (STRING_LANGUAGE)DirectPoint;
        DoChangeLanguage(m_DirectPoint);
        if (IsChangeModule)
        {
            CSModuleControlScript.Instance.ResetModule();
        }
    }

    public Font[] font;

    public Font GetFont()
    {
        return font[(int)Instance.m_DirectPoint];
    }

}
