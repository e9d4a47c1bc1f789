/*
 * Reads a text asset into rows through a temporary GameObject carrying the loader. The asset comes
 * from an AssetBundle when both the caller and CSCoreObjectScript allow it, and from Resources at
 * Folder/Name otherwise. Each line is split on commas or tabs, the ArrayList of string[] rows goes
 * to the callback, and the carrier destroys itself. The callback receives null when the name is
 * empty or nothing loads. The callback must not be null, because it is called without a check.
 */
using UnityEngine;
using System.IO;
using System;
using System.Collections;

//读取文字档案
public class CSLoadingText : MonoBehaviour
{
	public enum FileSeparateType
	{
		COMMA, //,
		TAB,   // 	
	}

	private Action<ArrayList> m_LoadingCallBack;//读取后需要处理的事物
	private string m_Name;
	private string m_Folder;
	private FileSeparateType m_Type;
	private bool m_IsLoadAssetBoundle;
	
	//读取级
	public static void LoadTextFile (string Name, string Folder, FileSeparateType Type, bool IsLoadAssetBoundle, Action<ArrayList> LoadingCallBack)
	{
		GameObject NewObject = new GameObject(Name);
		CSLoadingText LoadingScript = NewObject.AddComponent<CSLoadingText>();

		if (LoadingScript)
		{
			LoadingScript.m_Name = Name;
			LoadingScript.m_Folder = Folder;
			LoadingScript.m_Type = Type;
			LoadingScript.m_IsLoadAssetBoundle = IsLoadAssetBoundle;
			LoadingScript.m_LoadingCallBack = LoadingCallBack;

			LoadingScript.LoadTextFileByAsync();
		}
	}
	
	//抓取
	public void LoadTextFileByAsync()
	{
		// LoadTextFile named the object after the file, so this check tests that Name is
		// non-empty.
		if (	string.IsNullOrEmpty(gameObject.name))
		{
			Debug.Log("Don't have any file name");
			
			m_LoadingCallBack(null);
			return;
		}

		if (m_IsLoadAssetBoundle && CSCoreObjectScript.Instance.UseAssetBoundle)
		{
			AssetLoader.instance.AsyncLoadAsset(m_Name, LoadTextFileFinish);
		}
		else
		{
			LoadTextFileFinish(null);
		}
	}

	//抓取结束
	private void LoadTextFileFinish(UnityEngine.Object _Prefab)
	{
		//如果可以读取不到,这里是(当不使用AssetBoundle管理游戏机制时候)，使用传统Resource方式进行
		if (_Prefab == null)
		{
			string FullName = string.Empty;

			if (string.IsNullOrEmpty(m_Folder))
			{
				FullName = m_Name;
			}
			else
			{
				FullName = m_Folder + "/" + m_Name;
			}
			_Prefab = Resources.Load(FullName, typeof(TextAsset)) as TextAsset; 
			Debug.Log("Load text data : " + FullName);
		}
		if (_Prefab == null)
		{
			Debug.Log("Can not load text data : " + m_Folder);
			m_LoadingCallBack(null);
			Destroy(gameObject);
			return;
		}

		
		//把文字档转换成一个数组
		TextAsset Ta = _Prefab as TextAsset;	
		ArrayList Data = new ArrayList();
		StringReader Reader = new StringReader(Ta.text);
		
		char SeparateType = ',';
		
		if (m_Type == FileSeparateType.COMMA)
		{
			SeparateType = ',';
		}
		else if (m_Type == FileSeparateType.TAB)
		{
			SeparateType = '\t';
		}
		
		while (true) 
		{
			string Line = Reader.ReadLine();
			
			// Reading stops at the first empty line as well as at the end of the text, so rows
			// after a blank line are never returned.
			if (string.IsNullOrEmpty(Line) == true)
			{
				break;
			}
			
			// Split keeps empty fields: "a,,b" yields three entries, "a", "" and "b".
			string[] strs = Line.Split(SeparateType);
			
			Data.Add(strs);
		}

		//把数组拿去做后续处理
		m_LoadingCallBack(Data);

		//各项垃圾消滅
		Data = null;
		Reader = null;
		Ta = null;
		Destroy(gameObject);
	}
}
