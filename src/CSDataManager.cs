/*
 * Holds a self-registered singleton whose Init starts each game data manager in a fixed order.
 * Every one of those managers must already have its Instance set before Init is called.
 */
using UnityEngine;

public class CSDataManager : MonoBehaviour {

	protected static CSDataManager s_Instance		= null;	
	GameObject m_ItemObject;

	void Awake()
	{
		s_Instance = this;
	}
	
	public static CSDataManager Instance
	{
		get
		{
			return s_Instance;
		}
	}


	public void Init()
	{
		CSGameSetting.Instance.Init ();
		CSRoleManager.Instance.Init ();
		CSItemManager.Instance.Init ();
		CSLevelManager.Instance.Init ();
		CSWeaponDataManager.Instance.Init ();

		CSTextDataManager.Instance.Init ();
		CSZombieDataManager.Instance.Init ();
		CSStoreDataManager.Instance.Init ();
		CSMissionManager.Instance.Init ();
		CSMapInfoDataManager.Instance.Init ();
		CSDataBaseScript.Instance.Init ();
	}
}
