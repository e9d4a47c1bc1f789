/*
 * Singleton front for the message panel. Init loads the MessagePanel prefab under the UI root,
 * keeps its CSMessageScript, hides it and then runs the callback. Every Show method and Hide use
 * the panel, so they need Init's load to have finished. Each Show method activates the panel and
 * lets CSMessageScript pick which message layout to show.
 */
using UnityEngine;
using System.Collections;

public class CSMessage : MonoBehaviour {
	
	static CSMessage s_Instance ;
	
	public static CSMessage Instance{
		get{ 
			return s_Instance ; 
		}
	}
	
	UnityEngine.GameObject m_Panel ;
	CSMessageScript m_MessageScript ;
	System.Action m_InitCallback ;
	
	void Awake () {
		s_Instance = this ;
	}
	
	public void Init(System.Action InitCallback){
		m_InitCallback = InitCallback ;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( 
			"MessagePanel" , 
			"NotAsserBoundlePanels" , 
			false , 
			LoadingCallBack , 
			CSCoreObjectScript.Instance.UIRoot
			);
	}
	
	void LoadingCallBack( UnityEngine.GameObject _Panel ){
		m_Panel = _Panel;
		m_MessageScript = m_Panel.gameObject.GetComponent<CSMessageScript>();
		Hide();
		m_InitCallback.Invoke();
	}
	
	//======= message ======
	
	public void ShowLoadingTextKey( string Key , bool IsShowLoadPic ){
		m_Panel.SetActive(true);
		m_MessageScript.SetLoadingData( Key ,IsShowLoadPic );
	}
	
	public void ShowButtonTextKey( string Key ){
		m_Panel.SetActive(true);
		m_MessageScript.SetButtonData( Key );
	}
	
	public void ShowChooseButtonDataKey( string Key , System.Action ClickYesCallback , System.Action ClickNoCallback = null , string KeyBtn1 = "" , string KeyBtn2 = ""){
		m_Panel.SetActive(true);
		m_MessageScript.SetChooseButtonData( Key , ClickYesCallback , ClickNoCallback , KeyBtn1 , KeyBtn2 ) ;
	}
	
	public void ShowReceiveItemData( string Key ,System.Collections.ArrayList ItemList , System.Collections.ArrayList NumList , bool IsShowParticle = false){
		// If either the item list or the count list is empty, nothing is shown and no receive
		// message opens.
		if( ItemList.Count == 0 || NumList.Count == 0){
			return ;
		}
		
		m_Panel.SetActive(true);
		m_MessageScript.SetReceiveItemData( Key ,  ItemList , NumList , IsShowParticle );
	}
	
	public void Hide(){
		m_Panel.SetActive(false);
		m_MessageScript.HideAll();
	}
}
