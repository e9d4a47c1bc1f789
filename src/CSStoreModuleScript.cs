/*
 * Runs the store screen as a module. Callers set the static s_StoreType and s_SelectItemID before
 * entering. LoadingCallBack passes them to the CSStoreScript in the loaded StorePanel, then fades
 * out. DoLastRun destroys the panel and clears the selected item, while the store type is kept for
 * the next visit.
 */
using UnityEngine;

public class CSStoreModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.STORE_MODULE;
	public static CSStoreType s_StoreType = CSStoreType.Ammo;
	public static string s_SelectItemID = string.Empty;

	GameObject m_Panel = null;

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
		CSMenuPanelManager.Instance.SetBackgroundActive(true);
		CSMenuPanelManager.Instance.SetVisible(true);
		CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.STORE_MODULE);

		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("StorePanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
	}

	private void LoadingCallBack(GameObject _Panel)
	{
		m_Panel = _Panel;
		
		CSStoreScript _Store = m_Panel.gameObject.GetComponentInChildren<CSStoreScript>();
		// The store opens on the type and item the statics held when the panel arrived.
		_Store.Show(s_StoreType, s_SelectItemID);

		CSFadeSystemScript.Instance.FadeOut(LoadFadeOutToMenuFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void LoadFadeOutToMenuFinish()
	{

	}

	public override void DoLastRun()
	{
		if (m_Panel != null)
		{
			GameObject.Destroy(m_Panel);
			m_Panel = null;
		}

		// Once cleared, a later visit selects no item unless a caller sets it again.
		s_SelectItemID = string.Empty;
	}

	public override void DoRun()
	{

	}
}
