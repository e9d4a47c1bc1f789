/*
 * Maps the device language to one of four supported languages. It first asks a Java helper class
 * for the current language string through the Unity player activity. Only when that string matches
 * none of the known codes does it fall back to Application.systemLanguage, and then to English.
 */
using UnityEngine;

public class CurrentLanguage {

	public enum LANGUAGE{
		ENGLISH,
		CHINESE_CHT,
		CHINESE_CHS,
		JAPANESE,
		/// <summary>
		/// Never returned by Get.
		/// </summary>
		MAX_LANGUAGES,

	}
	public static LANGUAGE Get()
	{
		using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{		
			AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");		
			AndroidJavaClass CurrentLanguage = new AndroidJavaClass("com.childhood.CurrentLanguage");
			string language = CurrentLanguage.CallStatic<string>("getCurrentLanguage", currentActivity);
			
			// The checks match substrings in this order, so for example "ja_JP" yields JAPANESE
			// and an unmatched string falls through to the system language.
			if(language.Contains("zh_TW"))
			{
				return LANGUAGE.CHINESE_CHT;
			}
			else if(language.Contains("zh_CN"))
			{
				return LANGUAGE.CHINESE_CHS;
			}
			else if(language.Contains("ja"))
			{
				return LANGUAGE.JAPANESE;
			}
			else if(language.Contains("en"))
			{
				return LANGUAGE.ENGLISH;
			}

		}
		
		switch(Application.systemLanguage)
		{				
		// In the fallback path, Chinese maps to the traditional variant.
		case SystemLanguage.Chinese: return LANGUAGE.CHINESE_CHT;		
		case SystemLanguage.Japanese: return LANGUAGE.JAPANESE;

		default:
			{						
				return LANGUAGE.ENGLISH;
			}
		}

	}

	
}
