/*
 * Runs the weapon screen as a module, showing one equipment part. SetType, reached through the
 * static Instance, stores the part, and LoadingCallBack passes it to the CSWeaponPanelScript on
 * the loaded WeaponPanel. The part is not reset on leaving, so a later visit shows the last part
 * set, or Pistol if none was.
 */
using UnityEngine;

public class CSWeaponModuleScript : CSModuleBaseScript
{
	public const CSGlobalEnum.MODULE_TYPE m_ModuleType = CSGlobalEnum.MODULE_TYPE.WEAPON_MODULE;
	protected static CSWeaponModuleScript s_Instance = null;
	public static CSWeaponModuleScript Instance
	{
		get
		{
			return s_Instance;
		}
	}
	GameObject m_Panel = null;
	private CSEquipmentPart m_Type = CSEquipmentPart.Pistol;

	private void Awake()
	{
		// Instance is set here and cleared in Destroy.
		s_Instance = this;
		m_ModuleID = (int)m_ModuleType;
	}

	public override void Initial()
	{

	}

	public override void Destroy()
	{
		s_Instance = null;
	}

	public override void DoFirstRun()
	{
		CSMenuPanelManager.Instance.SetBackgroundActive(true);
		CSMenuPanelManager.Instance.SetVisible(true);
		CSMenuPanelManager.Instance.SetClickButton(CSGlobalEnum.MODULE_TYPE.WEAPON_MODULE);

		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("WeaponPanel", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
        
    }

	private void LoadingCallBack(GameObject _Panel)
	{
		m_Panel = _Panel;
		CSWeaponPanelScript _WeaponPanelScript = m_Panel.gameObject.GetComponent<CSWeaponPanelScript>();
		// A SetType call after this point leaves the open panel unchanged and takes effect at the
		// next load.
		_WeaponPanelScript.RefreshType(m_Type);

        CSFadeSystemScript.Instance.FadeOut(FadeOutToLaBarFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void FadeOutToLaBarFinish()
	{

	}

	public void SetType(CSEquipmentPart EquipmentPart)
	{
		m_Type = EquipmentPart;
	}

	public override void DoLastRun()
	{
        if (m_Panel != null)
        {
            GameObject.Destroy(m_Panel);
            m_Panel = null;
        }
    }

	public override void DoRun()
	{
		
	}
}
