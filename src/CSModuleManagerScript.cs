/*
 * Builds the module set at startup. Start adds one component per screen to this game object,
 * registers each one with the controller (which disables it), then switches to m_FirstModule.
 * RequireComponent keeps the controller on the same object, so its Awake has already set Instance
 * before this Start runs.
 */
using UnityEngine;

/// <summary>
/// If the controller is missing when this component is added in the editor, Unity adds one to the
/// same object.
/// </summary>
[RequireComponent (typeof (CSModuleControlScript )) ]

public class CSModuleManagerScript : MonoBehaviour 
{
	/// <summary>
	/// This value is cast to int and passed to ChangeModule. If no registered module reports that
	/// ID, ChangeModule returns without activating anything and Update does nothing.
	/// </summary>
	public CSGlobalEnum.MODULE_TYPE m_FirstModule = CSGlobalEnum.MODULE_TYPE.SHOW_LOGO_MODULE;
	
	// Use this for initialization
	void Start () 
	{
		CSShowLogoModuleScript t_ShowLogoModuleScript  = gameObject.AddComponent<CSShowLogoModuleScript >();
		// Each registered module is disabled, so none of their Update methods run until
		// ChangeModule enables one.
		CSModuleControlScript.Instance.RegisterModule( t_ShowLogoModuleScript );

        CSMainMenuModuleScript t_MainMenuModuleScript  = gameObject.AddComponent<CSMainMenuModuleScript >();
		CSModuleControlScript.Instance.RegisterModule( t_MainMenuModuleScript );

        CSSelectGoGameModuleScript t_SelectGoGameModuleScript  = gameObject.AddComponent<CSSelectGoGameModuleScript >();
        CSModuleControlScript.Instance.RegisterModule( t_SelectGoGameModuleScript );

        CSRoleModuleScript t_RoleModuleScript = gameObject.AddComponent<CSRoleModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_RoleModuleScript);

        CSLaBarModuleScript t_LaBarModuleScript = gameObject.AddComponent<CSLaBarModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_LaBarModuleScript);

        CSWeaponModuleScript t_WeaponModuleScript = gameObject.AddComponent<CSWeaponModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_WeaponModuleScript);

        CSItemModuleScript t_ItemModuleScript = gameObject.AddComponent<CSItemModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_ItemModuleScript);

        CSLoadGameModuleScript t_LoadGameModuleScript = gameObject.AddComponent<CSLoadGameModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_LoadGameModuleScript);

        CSShootingGameModuleScript t_ShootingGameModuleScript = gameObject.AddComponent<CSShootingGameModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_ShootingGameModuleScript);

        CSLoginModuleScript t_LoginModuleScript = gameObject.AddComponent<CSLoginModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_LoginModuleScript);

        CSMissionModuleScript t_MissionModuleScript = gameObject.AddComponent<CSMissionModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_MissionModuleScript);

        CSRankModuleScript t_RankModuleScript = gameObject.AddComponent<CSRankModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_RankModuleScript);

        CSStoreModuleScript t_StoreModuleScript = gameObject.AddComponent<CSStoreModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_StoreModuleScript);

        CSPurchaseModuleScript t_PurchaseModuleScript = gameObject.AddComponent<CSPurchaseModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_PurchaseModuleScript);

        CSLoadingModuleScript t_LoadingModuleScript = gameObject.AddComponent<CSLoadingModuleScript>();
        CSModuleControlScript.Instance.RegisterModule(t_LoadingModuleScript);

		// This runs last so that every module is in the list before the first switch. The first
		// module gets DoFirstRun and is enabled here, and there is no outgoing module to receive
		// DoLastRun.
		CSModuleControlScript.Instance.ChangeModule( (int)m_FirstModule );		
	}
}
