/*
 * Holds the four message layouts in the message panel: a loading text, a one-button notice, a
 * yes/no choice and a receive-item sequence. Each Set method first hides all four, so only one
 * shows at a time. Choice callbacks are kept until a button is pressed. The receive sequence walks
 * parallel item and count lists, one item per ShowReceive call, and swaps the next button for the
 * OK button after the last item.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween ;

public class CSMessageScript : MonoBehaviour {
	
	// ==== loading message ====
	[Header("loading obj")]
	public UIPanel m_LoadingObject ;
	[Header("loading text")]
	public UILocalize m_LoadingText ;
	[Header("sprite pic")]
	public UISprite m_LoadingPic ;
	// ==== button message ====
	[Header("button obj")]
	public UIPanel m_ButtonObject ;
	[Header("button obj text")]
	public UILocalize m_ButtonText ;
	// ==== choose button message ====
	[Header("button obj")]
	public UIPanel m_ChooseButtonObject ;
	[Header("button text")]
	public UILocalize m_ChooseButtonText ;
	[Header("button yes")]
	public GameObject m_ChooseButtonYes ;
	[Header("button no")]
	public GameObject m_ChooseButtonNo ;
	[Header("button yes big")]
	public GameObject m_ChooseButtonYes_Big ;
	[Header("button no big")]
	public GameObject m_ChooseButtonNo_Big ;
	[Header("button yes")]
	public UILocalize m_ChooseButtonTextYes_Big ;
	[Header("button no")]
	public UILocalize m_ChooseButtonTextNo_Big ;
	
	/// <summary>
	/// Set by SetChooseButtonData; each is cleared when its button runs it.
	/// </summary>
	System.Action m_ClickYesCallback , m_ClickNoCallback ;
	// ====  receive item message ====
	[Header("object")]
	public UIPanel m_ReceiveItemObject ;
	//=== text data 
	[Header("text")]
	public UILocalize m_ReceiveText ;
	//=== item data
	[Header("item pic")]
	public CSItemPic m_ReceiveItem ;
	[Header("item count")]
	public UILabel m_ReceiveCount ;
	//=== functional button
	[Header("button normal")]
	public GameObject m_ReceiveButtonNext ;
	[Header("button ok")]
	public GameObject m_ReceiveButtonOk ;
	[Header("show particel")]
	public GameObject m_ShowParticle ;

	System.Collections.ArrayList m_ReceiveItemList ;
	System.Collections.ArrayList m_ReceiveNumList ;
	/// <summary>
	/// Index of the next entry ShowReceive shows; it is reset to 0 for each new sequence.
	/// </summary>
	int m_ReceiveIndex ;
	
	//----------------------------- function ------------------------------
	
	public void HideAll(){
		m_LoadingObject.gameObject.SetActive(false);
		m_ButtonObject.gameObject.SetActive(false);
		m_ChooseButtonObject.gameObject.SetActive(false);
		m_ReceiveItemObject.gameObject.SetActive(false);
	}
	
	// ==== loading message ====
	public void SetLoadingData( string Text , bool IsShowLoadPic ){
		HideAll();
		m_LoadingText.key = Text ;
		m_LoadingObject.gameObject.SetActive(true);
	}
	
	// ==== button message ====
	public void SetButtonData( string Key ){
		HideAll();
		m_ButtonText.key = Key ;
		m_ButtonObject.gameObject.SetActive(true);
	}
	
	public void ClickButtonOK(){
		// After the notice closes, the tutorial advances, and once the Store tutorial is finished
		// the Weapon tutorial is shown.
		CSMessage.Instance.Hide();
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial(null);
		bool IsFinish = CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Store);
		if( IsFinish ){
			CSTutorialManager.Instance.ShowTutorial(TutorialType.Weapon);
		}
	}
	
	// ==== choose button message ====
	public void SetChooseButtonData( string Key , System.Action ClickYesCallback , System.Action ClickNoCallback , string KeyBtn1 = "" , string KeyBtn2 = ""){
		HideAll();
		m_ChooseButtonText.key = Key ;
		m_ChooseButtonObject.gameObject.SetActive(true);
		
		m_ChooseButtonYes.gameObject.SetActive( false ) ;
		m_ChooseButtonNo.gameObject.SetActive( false ) ;
		m_ChooseButtonYes_Big.gameObject.SetActive( false ) ;
		m_ChooseButtonNo_Big.gameObject.SetActive( false ) ;
		//if button texts are given then use big size
		if( KeyBtn1 != string.Empty ){
			m_ChooseButtonTextYes_Big.key = KeyBtn1 ;
			m_ChooseButtonTextNo_Big.key = KeyBtn2 ;
			m_ChooseButtonYes_Big.gameObject.SetActive( true ) ;
			m_ChooseButtonNo_Big.gameObject.SetActive( true ) ;
		}else{
			m_ChooseButtonYes.gameObject.SetActive( true ) ;
			m_ChooseButtonNo.gameObject.SetActive( true ) ;
		}
		
		m_ClickYesCallback = ClickYesCallback ;
		m_ClickNoCallback = ClickNoCallback ;
	}
	
	public void ClickChooseYesButton(){
		CSMessage.Instance.Hide();
		
		if( m_ClickYesCallback != null ){
			// Cleared before its use so a second press runs nothing, and a choice message the
			// callback opens keeps its own callback.
			System.Action _Callback = m_ClickYesCallback ;
			m_ClickYesCallback = null ;
			_Callback() ;
		}
	}
	
	public void ClickChooseNoButton(){
		CSMessage.Instance.Hide();
		if( m_ClickNoCallback != null ){
			System.Action _Callback = m_ClickNoCallback ;
			m_ClickNoCallback = null ;
			_Callback() ;
		}
	}
	
	// ==== receive item message ====
	public void SetReceiveItemData( string Key , System.Collections.ArrayList _ItemList , System.Collections.ArrayList _NumList , bool IsShowParticel = false){
		HideAll();
		// The particle effect is set on every sequence, so it shows only when this call asks for
		// it.
		m_ShowParticle.gameObject.SetActive( IsShowParticel );
		m_ReceiveText.key = Key ;
		m_ReceiveItemObject.gameObject.SetActive(true);
		m_ReceiveItemList = _ItemList ;
		m_ReceiveNumList = _NumList ;
		
		// The pop-in tween only runs while time is not paused (timeScale not 0).
		if( Time.timeScale != 0f ){
			CSCommonFunctionScript
				.AlphaAndScale( 
				m_ReceiveItemObject , 
				CSGlobal.InitAlpha , 
				CSGlobal.InitScale , 
				CSGlobal.FadeTime  );
		}
		m_ReceiveIndex = 0 ;
		
		// The item picture is created on first use, and ShowReceive then runs from its load
		// callback.
		if( m_ReceiveItem.Pic == null){
			//=== new pic and wait load finish then callback
			m_ReceiveItem.NewPic( ShowReceive );
		}else{
			ShowReceive();
		}
	}
	
	void ShowReceive(){
		
		// Item ids and counts come from the same index of the two lists; counts pass through
		// ToString and int.Parse, so any element that prints as a whole number works.
		string ItemID = m_ReceiveItemList[m_ReceiveIndex].ToString() ;
		CSItem Data = CSItemManager.Instance.GetDataByID(ItemID) ;
		int Count = int.Parse(m_ReceiveNumList[m_ReceiveIndex].ToString()) ;
		//====
		m_ReceiveItem.SetSprite(Data.m_PicName);
		m_ReceiveCount.text = "x "+Count.ToString();
		//FadeTime 
		if( Time.timeScale != 0f ){
			CSCommonFunctionScript
				.AlphaAndScale( 
				m_ReceiveItem.Pic , 
				0.4f , 
				5f , 
				0.7f , 
				EaseType.EaseOutBounce , 
				null , 
				0f );
		}
		m_ReceiveIndex ++ ;
		// With 3 items, the first and second calls leave the index at 1 and 2 and show the next
		// button; the third makes it 3, which hides next and shows OK.
		if( m_ReceiveIndex >= m_ReceiveItemList.Count ){
			m_ReceiveButtonNext.SetActive(false);
			m_ReceiveButtonOk.SetActive(true);
		}else{
			m_ReceiveButtonNext.SetActive(true);
			m_ReceiveButtonOk.SetActive(false);
		}
	}
}
