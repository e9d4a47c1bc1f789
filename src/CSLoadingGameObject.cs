/*
 * Loads a prefab by name and instantiates it through a temporary GameObject that carries this
 * loader. The prefab comes from an AssetBundle via AssetLoader when requested; otherwise, or when
 * that returns nothing, it comes from Resources at Folder/Name. The instance is parented under
 * AttachObject if one is given and passed to the callback (null if nothing loaded), then the
 * carrier destroys itself.
 */
using UnityEngine;
using System;

public class CSLoadingGameObject : MonoBehaviour
{
	private Action<GameObject> m_LoadingCallBack;
	private string m_Name;
	private string m_Folder;
	private GameObject m_AttachObject;



	public  static void LoadPrefabAndInstanceByAsync(string Name, string Folder = "", bool IsLoadAssetBoundle = false, Action<GameObject> LoadingCallBack = null, GameObject AttachObject = null)
	{
		GameObject NewObject = new GameObject(Name);
		CSLoadingGameObject LoadingScript = NewObject.AddComponent<CSLoadingGameObject>();

		if (LoadingScript)
		{
			LoadingScript.m_Name = Name;
			LoadingScript.m_Folder = Folder;
			LoadingScript.m_LoadingCallBack = LoadingCallBack;
			LoadingScript.m_AttachObject = AttachObject;

			if (IsLoadAssetBoundle == false)
			{
				// Without AssetBundles, loading, instantiation and the callback all finish before
				// this method returns.
				LoadingScript.LoadPrefabAndInstanceFinish(null);
			}
			else
			{
				// The bundle lookup uses only the name; Folder matters only for the Resources
				// fallback.
				AssetLoader.instance.AsyncLoadAsset(LoadingScript.m_Name, LoadingScript.LoadPrefabAndInstanceFinish);
			}
		}
	}
	//结束抓取
	private void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
	{
		if (_Prefab == null)
		{
			string FullName = string.Empty;
			
			//这里是(当不使用AssetBoundle管理游戏机制时候)，使用传统Resource方式进行
			if (string.IsNullOrEmpty(m_Folder))
			{
				FullName = m_Name;
			}
			else
			{
				FullName = m_Folder + "/" + m_Name;
			}

			{
				_Prefab = Resources.Load(FullName, typeof(GameObject)) as GameObject;
			}

			
		}
		
		GameObject Result = null;

		if (_Prefab != null)
		{
			Result = Instantiate(_Prefab, Vector3.zero, Quaternion.identity) as GameObject;
			
			if (m_AttachObject != null)
			{
				Result.transform.parent = m_AttachObject.transform;
				Result.transform.localPosition = Vector3.zero;
				Result.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
		
		
		
		if (m_LoadingCallBack != null)
		{
			m_LoadingCallBack(Result);
		}
		
		// This removes only the carrier object; the instance is a separate object and survives.
		Destroy(gameObject);
	}
}
