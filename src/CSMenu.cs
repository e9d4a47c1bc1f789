/*
 * Keeps one menu object alive across scene loads and builds the menu panel only once. Init loads
 * the MenuPanel prefab under the UI root, hides it through CSMenuPanelManager, then runs the
 * caller's callback. Later Init calls only run the callback.
 */
using UnityEngine;

public class CSMenu : MonoBehaviour {

	public static CSMenu s_Instance ;
	
	GameObject m_MenuPanel ;
	System.Action m_InitCallBack;
	 
	void Awake () {
		s_Instance = this ;
		DontDestroyOnLoad(this.gameObject);
	}
	
	public static CSMenu Instance{
		get{ 
			return s_Instance ;
		}
	}
	
	public void Init(System.Action InitCallBack){
		
		m_InitCallBack = InitCallBack ;
		
		// When the panel already exists the init callback is invoked at once.
		if( m_MenuPanel == null ) {
			CSLoadingGameObject.LoadPrefabAndInstanceByAsync( 
				"MenuPanel" , 
				"UIPanels" , 
				true , 
				LoadingCallBack , 
				CSCoreObjectScript.Instance.UIRoot
				);
		} else {
			m_InitCallBack();
		}
	}
	
	void LoadingCallBack( UnityEngine.GameObject _Panel ){
		
		m_MenuPanel = _Panel;
		
		CSMenuPanelManager.Instance.SetVisible( false );
		m_InitCallBack();
		
	}
	
	void OnDestroy(){
		if( m_MenuPanel != null ) {
			Destroy(m_MenuPanel);
			m_MenuPanel = null ;
		}
	}
	
}
