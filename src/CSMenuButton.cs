/*
 * Handles one menu button. Option and purchase-style types open panels; the rest switch to the
 * module in m_ChangeModuleType, fading first and changing the module when the fade ends.
 * m_ClickSprite marks the selected button, and CSMenuPanelManager also sets it through SetClick
 * and SetNotClick. For the mission module, a badge shows how many rewards are ready to collect.
 */
using UnityEngine;

public class CSMenuButton : MonoBehaviour {
	
	public CSMenuPanelManager m_MenuPanelManager ;
	public UISprite m_ClickSprite ;
	//================= Module type =========
	public CSGlobalEnum.MODULE_TYPE m_ChangeModuleType = CSGlobalEnum.MODULE_TYPE.NONE_MODULE;
	public CSMenuButtonType m_ButtonType = CSMenuButtonType.None;
	
	public enum CSMenuButtonType{
		None ,
		Option ,
		PURCHASE,
		Message
	}
	
	public GameObject m_CountObject ;
	public UILabel m_Count ;

	void Awake(){
		if( m_CountObject != null ){
			m_CountObject.gameObject.SetActive(false);
		}
		SetNotClick();
	}
	
	void Start(){
		UpdateCount();
	}
	
	public void UpdateCount(){
		
		if( m_CountObject == null){
			return ;
		}
		int Count = 0 ;
		if( m_ChangeModuleType == CSGlobalEnum.MODULE_TYPE.MISSION_MODULE ){
			Count = CSMissionManager.Instance.CanGetRewardCount();
		}
		
		if( Count <= 0 ){
			m_CountObject.gameObject.SetActive(false);
		}else{
			m_CountObject.gameObject.SetActive(true);
		}
		
		// Counts above 9 show "N": 12 shows "N" and 3 shows "3", and at 0 the badge object is
		// hidden.
		if( Count > 9 ){
			m_Count.text = "N" ;
		}else{
			m_Count.text = Count.ToString() ;
		}
	}
	
	public void Click(){
		
		switch( m_ButtonType ){
			case CSMenuButtonType.Option :
				m_MenuPanelManager.PlayerClickOptionButton();
			break ;
			case CSMenuButtonType.PURCHASE :
				Purchase();
				break ;
			case CSMenuButtonType.Message :
				Purchase();
				break ;
			default :
				// Module buttons and None land here; the tutorial is told of the click before the
				// module changes.
				CSTutorialManager.Instance.Click();
				ChangeModule();
				break ;
		}
		
	}
	
	void ChangeModule(){
		
		//沒改變，取消FadeIn 動作
		if( CSModuleControlScript.Instance.CurrentModule().ModuleID == (int)m_ChangeModuleType ){
			SetClick();
			return ;
		}
		//是gate module , 不做fade 動作
		if( m_ChangeModuleType == CSGlobalEnum.MODULE_TYPE.NONE_MODULE ){
			SetClick();
			return;
		}
		
		SetNotClick();
		//switch to
		CSFadeSystemScript.Instance.FadeIn( FadeInFinish , CSCoreObjectScript.s_FadeTime );
	}
	
	void FadeInFinish(){
		// Runs as the fade callback, so the module changes only once the screen has faded in.
		CSModuleControlScript.Instance.ChangeModule( (int)m_ChangeModuleType );
	}
	
	//----------------------- fuction -----------------------------
	
	public void SetNotClick(){
		if( m_ClickSprite != null ){
			m_ClickSprite.gameObject.SetActive(false);
		}
	}
	
	public void SetClick(){
		if( m_ClickSprite != null ){
			m_ClickSprite.gameObject.SetActive(true);
		}
	}
	
	public void Purchase(){
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( 
			"PurchasePanel" , 
			"UIPanels" , 
			true , 
			null , 
			CSCoreObjectScript.Instance.UIRoot
			);
		
		
	}
	
}
