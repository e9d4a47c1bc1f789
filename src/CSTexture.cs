/*
 * Puts a named texture on this object's UITexture. SetTexture tries an AssetBundle when both this
 * component and CSCoreObjectScript allow it, and falls back to Resources at Folder/Name when that
 * yields nothing. LoadTextureOK assigns the texture and can size the widget to match it. Awake
 * loads m_InitTextureName when one is set.
 */
using UnityEngine;

public class CSTexture : MonoBehaviour 
{
	public UITexture m_Texture;
	public string m_InitTextureName;
	private string m_Name;
	private string m_Folder;	
	public bool m_IsLoadAssetBoundle = true;
	public int m_Depth = -1 ;
	public bool m_IsReSize = true;

	// Use this for initialization
	void Awake () 
	{
		m_Texture = GetComponent<UITexture>();
		
		if (m_InitTextureName != string.Empty)
		{
			SetTexture(m_InitTextureName);
		}
	}

	public void SetTexture(string Name, string Folder = "Texture")
	{
		if (m_Texture == null)
		{
			return;
		}

		//使用错误
		if (	string.IsNullOrEmpty(gameObject.name))
		{
			Debug.Log("Don't have any file name");
			return;
		}


		m_Name = Name;
		m_Folder = Folder;

		// The bundle lookup uses only Name; Folder ("Texture" by default) is used only for
		// Resources.
		if (m_IsLoadAssetBoundle && CSCoreObjectScript.Instance.UseAssetBoundle)
		{
			AssetLoader.instance.AsyncLoadAsset(Name, LoadFromAssetBoundleOK);
		}
		else
		{
			LoadFromResources();
		}
	}
	
	private void LoadFromAssetBoundleOK(UnityEngine.Object  Data)
	{
		if (Data == null)
		{
			LoadFromResources();
		}
		else
		{
			LoadTextureOK(Data);
		}
	}

	private void LoadFromResources()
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
		Texture2D Pic = Resources.Load(FullName, typeof(Texture2D)) as Texture2D;

		if (Pic == null)
		{
			Debug.Log("Can not load texture data : " + FullName, Pic);
		}
		Debug.Log("Load texture data : " + FullName, Pic);
		LoadTextureOK(Pic);
	}


	private void LoadTextureOK(UnityEngine.Object  Data)
	{
		// A failed load changes nothing, so the previous texture stays.
		if (Data == null)
		{
			return;
		}

		Texture2D TexturePic = Data as Texture2D;

		// The default of -1, and also 0, leave the widget's existing depth unchanged.
		if (m_Depth > 0)
		{
			m_Texture.depth = m_Depth;
		}
		m_Texture.mainTexture = TexturePic;

		if (m_IsReSize)
		{
			m_Texture.width = TexturePic.width;
			m_Texture.height = TexturePic.height;
		}
	}


}
