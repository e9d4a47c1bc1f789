/*
 * Drives the top and bottom menu bars. It shows the player name, coin and ticket counts and role
 * icon from CSPlayerData, and marks which menu button is selected. While a sub screen is open it
 * switches to a back bar with a title and one close callback. Awake registers the static instance
 * and sizes the name box to the screen width, and Start fills the labels. Other code calls
 * UpdateCoin, UpdateTicket and SetRoleIcon after player data changes.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core ; 

public class CSMenuPanelManager : MonoBehaviour {
	
	//=== ui up
	public GameObject m_UI_Up ;
	//=== ui up back
	public GameObject m_UI_Up_Back ;
	//=== ui down
	public GameObject m_UI_Down ;
	
	public GameObject m_Background ;
	
	public UISprite m_Option ;
	
	public UILabel m_NameLabel ;
	public UISprite m_NameBackground;
	public CSMenuButton[] m_MenuBtnScript ;
	public string m_SelectPicName ;
	public string m_NoSelectPicName ;
	
	public UISprite m_RoleIcon ;
	public UILabel m_CoinLabel ;
	public UILabel m_TicketLabel ;
	public UILabel m_BackCoinLabel ;
	public UILabel m_BackTicketLabel ;
	
	public UILocalize m_TitleLocalize ;
	public UILocalize m_BackLocalize ;
	string m_TempBackKey = "";
	

	System.Action m_CloseCallback ;
	
	//===== BackObject =====
	public GameObject m_BackObject ;
	public GameObject m_SmokeBG ;
	public GameObject m_BG ;
	public CSMenuButton m_MissionButoon ;
	
	protected static CSMenuPanelManager s_Instance = null ;
	public static CSMenuPanelManager Instance{ get { return s_Instance ; } }
	
	void Awake(){
		s_Instance = this ;
		
		m_NameLabel.text = string.Empty ;
		m_CoinLabel.text = "0" ;
		m_BackCoinLabel.text = "0" ;
		
		// The back label key from the prefab; ShowBackUI restores it when no BackKey is given.
		m_TempBackKey = m_BackLocalize.key ;
		
		// Up to 1136 wide, both widths shrink linearly with the screen: at 1000 the offset is
		// (int)(136 * 280/283) = 134, giving a background of 515 - 134 = 381 and a label of 380 -
		// 134 = 246. Above 1136 the maximum widths are used.
		int NameBGWidthMax =  515;
		const int NameBGWidthMin = 235;
		const int ScreenWidthMax = 1136;
		const int ScreenWidthMin = 853;
		int NameLabelWidthMax =  380;
		const int NameLabelWidthMin = 100;
		
		//===== name Background width =====
		//if bigger then max
		if( CSFadeSystemScript.s_ScreenWidth > ScreenWidthMax ){
			m_NameBackground.width = NameBGWidthMax ;
			m_NameLabel.width = NameLabelWidthMax ;
		}else{
			float NameBGPercent = (float)(NameBGWidthMax - NameBGWidthMin) / 
				(float)(ScreenWidthMax - ScreenWidthMin );
			m_NameBackground.width = NameBGWidthMax -
				(int)((ScreenWidthMax - CSFadeSystemScript.s_ScreenWidth) * NameBGPercent );
			
			float NameLaPercent = (float)(NameLabelWidthMax - NameLabelWidthMin) / 
				(float)(ScreenWidthMax - ScreenWidthMin );
			m_NameLabel.width = NameLabelWidthMax -
				(int)((ScreenWidthMax - CSFadeSystemScript.s_ScreenWidth) * NameLaPercent );
		}

	}
	
	void Start(){
		//Update Data 初始UI更新
		UpdateTicket();
		UpdateCoin();
		//update id
		ShowName();
		//update role icon
		SetRoleIcon();
	}
	
	//------------------------ Function ------------------------------------
	public void ShowName(){
		m_NameLabel.text = CSPlayerData.Instance.PlayerName ;
	}
	
	public void SetRoleIcon( CSRole Role ){
		// The icon sprite is the role's picture name plus "_i", the same in both overloads.
		m_RoleIcon.spriteName = Role.m_PicName + "_i";
	}
	
	public void SetRoleIcon(){
		CSRole _Role = CSPlayerData.Instance.GetRoleData();
		m_RoleIcon.spriteName = _Role.m_PicName + "_i" ;
	}
	
	public void PlayerClickOptionButton(){
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("SettingPanel" , "UIPanels" , true , null , CSCoreObjectScript.Instance.UIRoot );
	}
	
	public void UpdateCoin(){
		m_CoinLabel.text = CSPlayerData.Instance.Coin.ToString();
		m_BackCoinLabel.text = CSPlayerData.Instance.Coin.ToString();
	}
	
	public void UpdateTicket(){
		m_TicketLabel.text = CSPlayerData.Instance.Ticket.ToString();
		m_BackTicketLabel.text = CSPlayerData.Instance.Ticket.ToString();
	}
	
	public void ShowTutorial(){
	}
	
	public void ChangeName(){
		// Drops the last character of the label. If one character or fewer is left, the stored
		// name is put back and nothing is saved: "abcd" saves "abc", but "ab" leaves "a" and
		// restores the name.
		m_NameLabel.text = m_NameLabel.text.Substring( 0 , m_NameLabel.text.Length - 1);
		if( m_NameLabel.text.Length <= 1 ){
			m_NameLabel.text = CSPlayerData.Instance.PlayerName ;
			return ;
		}
		CSPlayerData.Instance.ChangeName( m_NameLabel.text );
	}
	
	public void SetAllButtonNoSelect(){
		
		foreach( CSMenuButton _MenuBtn in m_MenuBtnScript ){
			_MenuBtn.SetNotClick();
		}
	}
	
	/// <summary>
	/// Highlights every button whose module matches and clears the rest, so two buttons with the
	/// same module are both marked.
	/// </summary>
	public void SetClickButton( CSGlobalEnum.MODULE_TYPE ModuleType ){
		
		foreach( CSMenuButton _MenuBtn in m_MenuBtnScript ){
			if( _MenuBtn.m_ChangeModuleType == ModuleType ){
				_MenuBtn.SetClick();
			}else{
				_MenuBtn.SetNotClick();
			}
		}
	}
	
	/// <summary>
	/// 設定要點擊哪個上下按鈕
	/// </summary>
	/// <param name="ModuleType">要點擊的模塊類型</param>
	public void SetOnClickButton( CSGlobalEnum.MODULE_TYPE ModuleType ){
		
		// Acts as if each matching button were pressed, which runs its whole Click path, including
		// any fade.
		foreach( CSMenuButton _MenuBtn in m_MenuBtnScript ){
			if( _MenuBtn.m_ChangeModuleType == ModuleType ){
				_MenuBtn.Click();
			}
		}
	}
	
	public void ClickAddButton(){
		
		//if now is storage , don't change module
		if( CSModuleControlScript.Instance.CurrentModule().ModuleID == (int)CSGlobalEnum.MODULE_TYPE.ITEM_MODULE ){
			return ;
		}
		CSModuleControlScript.Instance.ChangeModule( (int)CSGlobalEnum.MODULE_TYPE.ITEM_MODULE) ;
	}
	
	public void SetUIVisible_Up( bool Visible ){
		m_UI_Up.SetActive( Visible );
	}
	public void SetUIVisible_Down( bool Visible ){
		m_UI_Down.SetActive( Visible );
	}
	
	//顯示返回介面
	public void ShowBackUI( string Key , System.Action CloseCallback , string BackKey = "" ){
		// Must come before showing the back bar, because SetVisible always hides m_UI_Up_Back.
		SetVisible( false );
		m_TitleLocalize.key = Key ;
		//set back text
		if( BackKey != string.Empty ){
			m_BackLocalize.key = BackKey ;
		}else{
			m_BackLocalize.key = m_TempBackKey ;
		}
		//set callback
		m_CloseCallback = CloseCallback ;
		
		m_UI_Up_Back.gameObject.SetActive( true );
	}
	
	public void SetVisible( bool Visible ){
		SetUIVisible_Up( Visible );
		SetUIVisible_Down( Visible );
		
		// SetVisible with either value leaves back mode; the stored close callback stays until the
		// back button runs it or ShowBackUI replaces it.
		m_UI_Up_Back.gameObject.SetActive( false );
	}
	
	public void SetBackButtonVisible( bool Visible ){
		m_BackObject.SetActive( Visible );
	}
	
	void ClickBackButton(){
		if( m_CloseCallback != null ){
			// The back callback runs at most once per ShowBackUI; it is cleared first so a
			// ShowBackUI it calls keeps its new callback.
			System.Action _Callback = m_CloseCallback ;
			m_CloseCallback = null ;
			_Callback() ;
		}
	}
	
	//=============== background====
	public void SetBackgroundActive( bool Active ){
		m_Background.SetActive( Active );
	}
	
	public void SetSmkoeActive( bool Active ){
		m_SmokeBG.SetActive( Active );
	}
	
	public void SetBGActive( bool Active ){
		m_BG.SetActive( Active );
	}
	//======
	void ClickRolePic(){
		// The role picture acts like pressing the role module button.
		SetOnClickButton(CSGlobalEnum.MODULE_TYPE.ROLE_MODULE);
	}
	
	//中間大按鈕
	void ClickPvp(){
		CSMessage.Instance.ShowButtonTextKey("Message_PVP");
	}
}
