/*
 * Drives the in-battle HUD of a first-person shooter and turns its button presses into game
 * actions. Update polls the shared fire flag on CSGameManager, turns it into attack start and stop
 * calls on vp_FPPlayerEventHandler, and refreshes the ammo labels and the off-screen zombie
 * arrows. The other methods form callback chains: stage, warning and clear banners fade in steps;
 * slot panels load, slide in and out, then resume the wave or revive the player; store, pause and
 * item panels pause play and later resume it. Several of these paths write the same global flags:
 * CSGameManager.s_IsPause, the player's m_Invincible and the m_EasyTouch root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSGameUIManager : MonoBehaviour {
	protected static CSGameUIManager s_Instance 			= null;
	/// <summary>
	/// The getter only logs when no instance is registered and still returns null, so callers
	/// before Awake or after OnDestroy get null.
	/// </summary>
	public  static CSGameUIManager Instance { get { if( s_Instance == null ) { Debug.Log("You must add this script to a gameobject!!!"); } return s_Instance; } }
	
	public UILabel m_HealthNumber 							= null;
	
	public GameObject m_Magazine 							= null;
	public CSItemPic m_MagazineSprite 						= null;
	public UILabel m_Magazine_Text 							= null;
	public CSSoftEffect m_MagazineSoftEffect 				= null;
	
	public GameObject m_EasyTouch							= null;
	public GameObject m_Fire_Btn 							= null;
	public GameObject m_Move_Btn 							= null;
	public EasyJoystick m_EasyJoystickMove					= null;
	public EasyButton m_EasyButtonkFire						= null;
	public UILabel m_ShotAmmoCount 							= null;
	public UILabel m_ShotClipCount 							= null;
	
	public CSItemPic m_Weapon 								= null;
	
	public UISprite m_WarningText 							= null;
	public UISprite m_ClearText 							= null;
	
	public UIPanel m_StagePanel 							= null;
	public UISprite m_StageNumber1 							= null;
	public UISprite m_StageNumber2 							= null;
	
	public UISprite m_ReloadUI 								= null;
	
	public GameObject m_ScorePanel 							= null;
	/// <summary>
	/// Digit sprites for the score, least significant first; SetScore writes indices 0 to 6, so the
	/// array needs at least seven entries.
	/// </summary>
	public UISprite[] m_Score 								= null;
	public UILabel m_ScoreText 								= null;
	
	public GameObject m_BossUI 								= null;
	public UISprite m_BossPic 								= null;
	public CSSlider m_BossHpSlider 							= null;
	
	public UISprite m_Pause_Btn 							= null;
	public GameObject m_Pause_Object 						= null;
	public UISprite m_Play_Btn 								= null;
	public UISprite m_RunAway_Btn 							= null;
	
	public GameObject m_Failed_Object 						= null;
	
	public GameObject m_ChooseItem 							= null;
	public CSButton m_ChooseItemButton 						= null;
	public CSChooseItem m_ChooseItemScript 					= null;
	
	public UIPanel m_DamagePanel 							= null;
	
	/// <summary>
	/// Peak alpha of the red damage flash, and the length of each of its two fades, used by
	/// ChangeHealthIcon and DamageFadeOut.
	/// </summary>
	public float m_DamageAlphaMax 							= 0.25f;
	public float m_DamageTime 								= 0.25f;
	
	/// <summary>
	/// Weapon slot the HUD currently shows; it changes only after CSGameManager.ChangeWeapon
	/// succeeds, and it picks which ammo widgets appear and how the magazine count behaves.
	/// </summary>
	private CSEquipmentPart m_NowWeaponEquipmentPart;
	
	/// <summary>
	/// Root of the loaded slot panel; it is non-null only while a slot is on screen, and InitSlot,
	/// MoveSlot and OnDestroy check it for that.
	/// </summary>
	private GameObject m_LaBarRoot 							= null;
	private System.Action<float> m_ReliveCallback			= null;
	private System.Action m_WaveSlotCallback				= null;
	private CSSlotScript m_SlotScript 						= null;

	/// <summary>
	/// Health from the previous ChangeHealthIcon call, kept so a drop can be told apart from a rise
	/// or a repeat.
	/// </summary>
	private float m_NowHealth								= 0f;

	//增加顯示枪械的位置和其他的物件
	public  GameObject CrossHair							= null;
	public  GameObject m_HomeGyroButton						= null;
	public  GameObject m_ClickModeFireBtn					= null;
	
	public  CSGameItem m_GameItemL							= null;
	/// <summary>
	/// Data for the left quick item, loaded in Start; ChangeHealthIcon reads its m_Value, so Start
	/// has to load it before its own ChangeHealthIcon call.
	/// </summary>
	private CSItem m_ItemL									= null;
	public  CSGameItem m_GameItemR							= null;
	
	public	UISprite m_DieBox								= null;
	
	/// <summary>
	/// Set by ClickFireButton and cleared again by Fire in the same Update, so it lasts at most one
	/// frame.
	/// </summary>
	public	bool m_IsFire 									= false;
	protected bool m_IsJoyStickMove 						= false;
	public	UISprite m_ArrowLeft							= null;
	public	UISprite m_ArrowRight							= null;
	protected Camera m_FPSCamera							= null;
	
	private System.Action m_StageCallback					= null;
	private System.Action m_WarringCallback					= null;
	/// <summary>
	/// Counts the dips of the warning blink; ShowWarning resets it and ShowWarning2 decides from it
	/// when the blinking ends.
	/// </summary>
	private int m_AccCount									= 0;
	
	public bool m_IsTutorialCanUseSelectWeapon				= false;
	private bool m_IsTutorialFire							= false;
	private bool m_IsDie									= false;
	
	private CSSlot.CSSlotType m_SlotType;
	private string m_SlotID									= null;
	private CSLevel m_WaveLevel								= null;
	/// <summary>
	/// Stops MoveSlot from starting a second slide-out while one is running, for example when Done
	/// is pressed and the five-second Invoke also fires.
	/// </summary>
	private bool m_SlotIsInMoving							= false;
	private CSStoreType m_StoreType;
	
	public string m_GameItemID_L							= "530010";
	public string m_GameItemID_R							= "530020";
	private string m_SelectItemID							= string.Empty;
	/// <summary>
	/// GameObjects that Clear destroys and then drops from the list.
	/// </summary>
	private ArrayList m_ItemArray							= new ArrayList();
	/// <summary>
	/// One CSItemData per item ID used in this battle, with the number of uses; UseItem fills it.
	/// </summary>
	private ArrayList m_UseItemDataArray					= new ArrayList();
	public bool m_IsTutorialCanUseItem						= false;
	
	public ArrayList GetUseItemDataArray()
	{
		// Returns the list itself, so callers see and can change the live counts.
		return m_UseItemDataArray;
	}

	//CP 管制開火位置
	public Vector3 m_NowCursorScreenPos 					= new Vector3();
	/// <summary>
	/// Objects checked for the off-screen arrows; UpdateZombieIndicator drops entries whose object
	/// has been destroyed.
	/// </summary>
	public List<GameObject> m_ZombieList					= new List<GameObject>();

	void Awake()
	{
		s_Instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		// Must come before ChangeHealthIcon below, which reads m_ItemL.
		m_ItemL = CSItemManager.Instance.GetDataByID( m_GameItemID_L );

		m_WarningText.alpha 					= 0;
		m_ClearText.alpha 						= 0;
		m_StagePanel.alpha 						= 0;
		m_ReloadUI.alpha 						= 0;
		m_DamagePanel.alpha 					= 0;
		m_Pause_Object.SetActive( false );
		m_Failed_Object.SetActive( false );
		m_ChooseItem.SetActive( false );
		m_ChooseItemButton.gameObject.SetActive( false );
		
		m_Magazine.gameObject.SetActive( false );
		m_HomeGyroButton.gameObject.SetActive( false );
		
		m_DieBox.gameObject.SetActive( false );
		m_ArrowLeft.gameObject.SetActive( false );
		m_ArrowRight.gameObject.SetActive( false );
		
		m_EasyTouch.gameObject.SetActive( false );
		CrossHair.gameObject.SetActive( false );
		
		SetUsedItemVisible( false );
		// Runs with 0 while m_NowHealth is also 0, so no damage flash starts.
		ChangeHealthIcon( 0 );
		SetScore(0);
		SetShotAmmoCount( 0 );
		SetShotClipCount( 0 );
		HideBossHP();
		SetMagazineCount( 0 );
		UpdateUseItem();
		
		// Deactivates this object, so Update stops running until ShowUI activates it again.
		HideUI();
	}
	
	//基本視窗功能
	public void InitGun( )
	{
		// Runs when the mission loading ends: shows the HUD, equips the pistol first, syncs the
		// health label and caches the camera that UpdateZombieIndicator needs.
		CSLoadingPanel.Instance.HideMissionLoading();
		ShowUI();
		
		// Sets the first weapon; the left and right cycling only moves on from one of the four
		// known parts.
		ClickWeaponPistolBtn();
		
		if( vp_FPPlayerEventHandler.Instance != null )
			ChangeHealthIcon( vp_FPPlayerEventHandler.Instance.Health.Get() );
			
		// UpdateZombieIndicator does nothing until this camera is set.
		m_FPSCamera = CSPlayerControllerScript.Instance.m_FPCamera.gameObject.GetComponent<Camera>();
	}
	
	//關閉畫面裡面的物件
	private void Clear()
	{
		if( m_ItemArray != null )
		{
			foreach( GameObject obj in m_ItemArray )
			{
				// Destroy only marks each object, so the list can be cleared straight after the
				// loop.
				GameObject.Destroy( obj );
			}
			m_ItemArray.Clear();
		}
	}
	
	//Fire按下按鈕
	public void FireBtnUp()
	{
		CSGameManager.Instance.IsFireBtnClick 		= false;
		// Weapon numbers from GetWeaponNumber start at 1, so one is subtracted to index
		// m_WeaponArray; releasing fire resets the melee attack of that weapon.
		if( CSGameManager.Instance.m_WeaponInformation[2].m_ModelName == "3_1Hand" )
		{
			vp_FPWeaponMeleeAttack meleeAttack = CSPlayerControllerScript.Instance.m_WeaponArray[CSGameManager.Instance.GetWeaponNumber( "3_1Hand" ) - 1].GetComponent<vp_FPWeaponMeleeAttack>();
			meleeAttack.Reset();
		}
	}
	public void FireBtnDown()
	{
        // In control mode 2 a press while the joystick is moving is ignored, so moving and firing
        // cannot overlap.
        if (CSPlayerData.Instance.GetControl() == 2)
        {
            if (m_IsJoyStickMove)
            {
                return;
            }
        }
		// Update reads this flag each frame and calls ClickFireButton while it stays set.
		CSGameManager.Instance.IsFireBtnClick 		= true;
	}

	//這是螢幕右側的UI按鈕
	public void ShowUI()
	{
		this.gameObject.SetActive( true );
		
		int control = CSPlayerData.Instance.GetControl();
		
		if( control == (int)ControlType.Normal )//輔助瞄準
		{
			m_Move_Btn.SetActive( true );
			m_Fire_Btn.SetActive( true );
		}
		else if( control == (int)ControlType.Gyroscope )//陀螺儀
		{
			m_Move_Btn.SetActive( false );
			m_Fire_Btn.SetActive( true );
		}
		else if( control == 2 )
		{
			m_Move_Btn.SetActive( true );
			m_Fire_Btn.SetActive( false );
			m_ClickModeFireBtn.SetActive( true );
			// These are static events, so OnDestroy must unsubscribe them or they would keep
			// calling this destroyed component. ShowUI runs again after each slot, so the handlers
			// are taken off first and stay subscribed once.
			EasyJoystick.On_JoystickMoveStart -= OnJoystickMoveStart;
			EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
			EasyJoystick.On_JoystickMoveStart += OnJoystickMoveStart;
			EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
		}
	}
	public void HideUI()
	{
		this.gameObject.SetActive( false );
	}

	//這是射擊的方式
	void Update ()
	{
		// Order matters: ClickFireButton may set m_IsFire, and the check below acts on it in the
		// same frame.
		if( CSGameManager.Instance.IsFireBtnClick )
		{
			ClickFireButton();
		}

		if( m_IsFire )
		{
			// Fire clears m_IsFire, so a held button starts the attack again each frame. With no
			// press, StopFire runs each frame.
			Fire();	
		}
		else
		{
			StopFire();	
		}

		if( vp_FPPlayerEventHandler.Instance != null )
		{
			// Ammo is written before the magazine count because SetMagazineCount reads the ammo
			// label text for the Pelt case.
			SetShotAmmoCount( vp_FPPlayerEventHandler.Instance.CurrentWeaponAmmoCount.Get() );
			SetMagazineCount( vp_FPPlayerEventHandler.Instance.CurrentWeaponClipCount.Get() );
		}

		UpdateZombieIndicator();
	}
	void Fire()
	{
		if( vp_FPPlayerEventHandler.Instance == null )
		{
			return;
		}
		vp_FPPlayerEventHandler.Instance.Attack.TryStart( true );
		m_IsFire												= false;
	}
	void StopFire()
	{
		if( vp_FPPlayerEventHandler.Instance != null )
		{
			vp_FPPlayerEventHandler.Instance.Attack.TryStop( true );
		}
	}
	
	void OnDestroy() 
	{
		if( m_LaBarRoot != null )
		{
			// Removes a slot panel that is still open, so it does not outlive the HUD.
			Destroy( m_LaBarRoot );
			m_LaBarRoot 								= null;
		}
		s_Instance 										= null;
		
		EasyJoystick.On_JoystickMoveStart -= OnJoystickMoveStart;
		EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
	}
	
	//關卡數字
	public void ShowStage( int Level , System.Action StageCallback )
	{
		m_StageCallback 								= StageCallback;
		m_StagePanel.alpha 								= 0;
		// Levels above 10 use two sprites; 23 gives tens 2 and ones 3, sprites "2" and "3". 10 and
		// below use one sprite named by the whole number, and the second sprite is hidden.
		if( Level > 10 )
		{
			int tens 									= Level / 10;
			int ones 									= Level % 10;
			
			CSCommonFunctionScript.SetSprite( m_StageNumber1, tens.ToString() );
			CSCommonFunctionScript.SetSprite( m_StageNumber2, ones.ToString() );
			m_StageNumber2.gameObject.SetActive( true );
		}
		else
		{
			CSCommonFunctionScript.SetSprite( m_StageNumber1, Level.ToString() );
			m_StageNumber2.gameObject.SetActive( false );
		}
		// FadeInStageFinish runs once the fade-in is done and starts the fade-out, which in turn
		// calls FadeOutStageFinish.
		CSCommonFunctionScript.AlphaBlending( m_StagePanel, 0.5f, 1, FadeInStageFinish, 0.5f );
	}
	public void FadeInStageFinish()
	{
		CSCommonFunctionScript.AlphaBlending( m_StagePanel, 0.5f, 0, FadeOutStageFinish, 1f );
	}
	public void FadeOutStageFinish()
	{
		// The stage callback runs once and is cleared, so a later fade cannot repeat it.
		if( m_StageCallback != null )
		{
			m_StageCallback();
			m_StageCallback 						= null;
		}
		
		m_ChooseItemButton.gameObject.SetActive( true );//這裡決定啥時開啟道具按鈕

		SetUsedItemVisible( true );
		CheckGyroUse();
		
		CrossHair.gameObject.SetActive( true );
		
		// Gameplay resumes here; in a tutorial the branch below pauses it again until the tutorial
		// gives control back through ShowEasyTouchButton.
		CSGameManager.s_IsPause 					= false;
		m_EasyTouch.gameObject.SetActive( true );
		
		UpdateWeaponVisible();
		
		//執行教學
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			CSGameManager.s_IsInvincibleZombie 		= true;
			CSPlayerControllerScript.Instance.m_IsDepleteAmmo = false;
			CSPlayerControllerScript.Instance.m_Invincible = true;
			m_EasyTouch.gameObject.SetActive( false );
			CSTutorialManager.Instance.SetChangeModuleCallback( ShowEasyTouchButton );
			CSGameManager.s_IsPause 				= true;
			
		}
		// Runs whether or not a tutorial is active.
		CSTutorialManager.Instance.DoTutorial( null );
	}
	void ShowEasyTouchButton( )
	{
		m_EasyTouch.gameObject.SetActive( true );
		// Tutorial callback: it brings back touch control but keeps the fire button hidden and
		// movement off.
		m_Fire_Btn.gameObject.SetActive( false );
		CSGameManager.s_IsPause 					= false;
		CSGameManager.s_IsMove 						= false;
	}
	//顯示完成教學
	public void ShowClear()
	{
		m_EasyTouch.gameObject.SetActive( false );
		m_ClearText.alpha 							= 0;
		// Chain: fade in, then FadeInClearFinish fades out, then ClearShowResult opens the result
		// panel as a win.
		CSCommonFunctionScript.AlphaBlending( m_ClearText, 0.5f, 1, FadeInClearFinish, 0f );
	}
	public void FadeInClearFinish()
	{
		CSCommonFunctionScript.AlphaBlending( m_ClearText, 0.5f, 0, ClearShowResult, 1f );
	}
	void ClearShowResult()
	{
		ShowResult( false );
	}
	
	//展示出warring文字
	public void ShowWarning( System.Action WarringCallback )
	{
		m_WarringCallback							= WarringCallback;
		m_WarningText.alpha 						= 0;
		m_AccCount									= 0;
		// Blink chain: fade in to 1, then ShowWarning1 dips to 0.8, then ShowWarning2 returns to 1
		// and loops.
		CSCommonFunctionScript.AlphaBlending( m_WarningText, 0.5f, 1, ShowWarning1, 0f );
	}
	
	public void ShowWarning1()
	{
		CSCommonFunctionScript.AlphaBlending( m_WarningText, 0.25f, 0.8f, ShowWarning2, 0f );
	}
	public void ShowWarning2()
	{
		// Runs with counts 0, 1 and 2 back into ShowWarning1; at count 3 it goes to
		// FadeInWaringFinish, so the banner dips four times before ending.
		if( m_AccCount < 3 )
		{
			CSCommonFunctionScript.AlphaBlending( m_WarningText, 0.25f, 1, ShowWarning1, 0f );
		}
		else
		{
			CSCommonFunctionScript.AlphaBlending( m_WarningText, 0.25f, 1, FadeInWaringFinish, 0f );
		}
		
		// Incremented after the next step is queued, so the check above sees the count from before
		// this call.
		m_AccCount++;
	}
	
	public void FadeInWaringFinish()
	{
		if( m_WarringCallback != null )
		{
			m_WarringCallback();
			m_WarringCallback						= null;
		}
		// The warning text fades out after the callback has run.
		CSCommonFunctionScript.AlphaBlending( m_WarningText, 1, 0, null, 0 );
		
		// Touch control returns only outside tutorials and when m_IsEnableText is false.
		if( !CSTutorialManager.Instance.IsInTutorial() && !CSGameManager.Instance.m_IsEnableText )
		{
			m_EasyTouch.gameObject.SetActive( true );
		}
	}

	//分數
	public void SetScore( int Value )
	{
		// Writes seven digits, ones first: 4052 gives 2, 5, 0, 4, 0, 0, 0 in m_Score[0..6]. Digits
		// above the seventh are dropped.
		for( int i = 0 ; i < 7 ; i++ )
		{
			int digit 								= Value % 10;
			m_Score[i].spriteName 					= digit.ToString();
			
			// Multiplying by 0.1f and casting to int cuts off the last digit, for example 405.2
			// becomes 405.
			Value 									= (int)( Value * 0.1f );
		}
	}
	public void SetShotAmmoCount( int Amount )
	{
		// Update calls this each frame while the HUD is active, so the label is written only when
		// the text would change.
		if( m_ShotAmmoCount.text != Amount.ToString() )
			m_ShotAmmoCount.text 					= Amount.ToString();
	}
	public void SetShotClipCount( int Amount )
	{
		if( m_ShotClipCount.text != "/" + Amount.ToString() )
			m_ShotClipCount.text 					= "/" + Amount.ToString();
	}
	public void SetMagazineCount( int Amount )
	{
		// The Pelt weapon shows no clip count: the magazine text is forced to 0, and the pulse
		// follows the loaded-ammo label instead. Other weapons pulse when the clip count is 0.
		if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pelt )
		{
			if( m_ShotAmmoCount.text == "0" )
			{
				m_MagazineSoftEffect.SoftStart();
			}else{
				m_MagazineSoftEffect.SoftStop();
			}
			Amount 									= 0;
		}else{
			if( Amount == 0 )
			{
				m_MagazineSoftEffect.SoftStart();
			}
			else
			{
				m_MagazineSoftEffect.SoftStop();
			}
		}
		
		if( m_Magazine_Text.text != Amount.ToString() )
			m_Magazine_Text.text 					= Amount.ToString();
	}
	
	//設定Boss血量等
	public void ShowBossHP( string BossPic  )
	{
		// The boss bar takes the place of the score display; HideBossHP swaps them back.
		m_ScoreText.gameObject.SetActive( false );
		m_ScorePanel.SetActive( false );
		m_BossUI.gameObject.SetActive( true );
		m_BossPic.spriteName 						= BossPic;
		m_BossHpSlider.SetValue( 1 );
	}
	public void HideBossHP()
	{
		m_ScoreText.gameObject.SetActive( true );
		m_ScorePanel.SetActive( true );
		m_BossUI.gameObject.SetActive( false );
	}
	public void SetBossHP( float Value )
	{
		m_BossHpSlider.SetValue( Value );
	}

	//Set武器方式
	private void SetWeapon( CSEquipmentPart EquipmentPart )
	{
		// In the tutorial, choosing Pelt moves the tutorial on and gives back control. Zombies can
		// be hurt again, but the player stays invincible.
		if( CSTutorialManager.Instance.IsInTutorial() && EquipmentPart == CSEquipmentPart.Pelt )
		{
			m_IsTutorialCanUseSelectWeapon 			= false;
			
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial( null );
			CSGameManager.s_IsPause 				= false;
			m_EasyTouch.gameObject.SetActive( true );
			CSGameManager.s_IsInvincibleZombie 		= false;
			CSPlayerControllerScript.Instance.m_Invincible = true;
		}
		
		if( CSGameManager.Instance == null )
		{
			return;
		}
		
		// ChangeWeapon receives the equipment part minus one. If it fails, the method returns
		// before any HUD state changes, so the previous weapon stays shown.
		bool Success = CSGameManager.Instance.ChangeWeapon( EquipmentPart - 1 );
		
		if( !Success )
		{
			return;
		}
		
		m_NowWeaponEquipmentPart = EquipmentPart;
		
		SetWeaponPic( m_NowWeaponEquipmentPart );
		// The clip label, the visible widgets and the magazine icon are refreshed together for the
		// new weapon; the icon uses the item data of that weapon's bullet ID.
		SetShotClipCount( CSGameManager.Instance.GetNowBulletCount() );
		
		UpdateWeaponVisible();
		
		CSWeaponData weaponData = CSPlayerData.Instance.GetEquipmentWeapon( m_NowWeaponEquipmentPart );
		CSItem item = CSItemManager.Instance.GetDataByID( weaponData.m_BulletID );
		if( item != null )
		{
			m_MagazineSprite.SetSprite( item.m_PicName );
		}
	}
	/// <summary>
	/// Looks up the equipped weapon ID for this part and shows its image; a missing player data
	/// instance or an unknown ID leaves the picture as it was.
	/// </summary>
	private void SetWeaponPic( CSEquipmentPart EquipmentPart )
	{
		if( CSPlayerData.Instance == null )
		{
			return;
		}
		string ID 									= CSPlayerData.Instance.GetEquipment( EquipmentPart );
		CSWeaponData data 							= CSWeaponDataManager.Instance.GetDataByID( ID );
		if( data != null )
		{
			m_Weapon.SetSprite( data.m_ImageName );
		}
	}
	
	//都是更新成GUI的過程彈窗
	private void UpdateWeaponVisible()
	{
		// Every ammo widget is hidden first, then the branches below show only what the current
		// part uses. Any part outside these branches keeps the magazine root with all its children
		// hidden.
		m_ShotClipCount.gameObject.SetActive(false);
		m_ShotAmmoCount.gameObject.SetActive(false);
		m_Magazine.gameObject.SetActive(true);
		m_MagazineSprite.gameObject.SetActive(false);
		m_Magazine_Text.gameObject.SetActive(false);
		
		if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pelt )
		{
			m_ShotAmmoCount.gameObject.SetActive(true);
			m_MagazineSprite.gameObject.SetActive(true);
		}
		else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pistol ||
				m_NowWeaponEquipmentPart == CSEquipmentPart.Rifle )
		{
			m_ShotClipCount.gameObject.SetActive(true);
			m_ShotAmmoCount.gameObject.SetActive(true);
			m_MagazineSprite.gameObject.SetActive(true);
			m_Magazine_Text.gameObject.SetActive(true);
		}
		else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Hand )
		{
			m_Magazine.gameObject.SetActive(false);
		}
	}
	
	//射擊的方式
	void ClickFireButton()
	{
		// The first tutorial shot is ignored until the crosshair has been rotated. After that this
		// block runs once, turns movement on and moves the tutorial forward.
		if( CSTutorialManager.Instance.IsInTutorial() && !m_IsTutorialFire )
		{
			if( !CSCrossHairScript.s_IsTutorialRotate )
			{
				return;
			}
			m_IsTutorialFire 						= true;
			m_EasyJoystickMove.mouseUp				= true;
			m_Move_Btn.gameObject.SetActive( true );
			CSGameManager.Instance.IsFireBtnClick 	= false;
			CSGameManager.s_IsPause 				= false;
			CSGameManager.s_IsInvincibleZombie 		= false;
			CSGameManager.s_IsMove 					= true;
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial( null );
		}
		// Only when IsCanAttack allows it: a non-Hand weapon with no loaded ammo starts a reload
		// instead of firing.
		if( CSPlayerControllerScript.Instance.IsCanAttack() )
		{
			if( m_NowWeaponEquipmentPart != CSEquipmentPart.Hand )
			{
				int loadedAmmo 						= vp_FPPlayerEventHandler.Instance.CurrentWeaponAmmoCount.Get();
				
				if(loadedAmmo <= 0)
				{	
					vp_FPPlayerEventHandler.Instance.Reload.TryStart(true);
					return;
				}
			}
			m_IsFire 								= true;
			
			//然後發現有先參數的地方是在這裡
			m_NowCursorScreenPos 					= Input.mousePosition;
		}
	}
	
	//Weapon的轉換
	void ClickWeaponButton()
	{
		// In a tutorial only Pelt can be chosen, and only after the tutorial allows it; otherwise
		// this acts like the right cycle button.
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			if( m_IsTutorialCanUseSelectWeapon )
			{
				SetWeapon( CSEquipmentPart.Pelt );
			}
		}
		else
		{
			ClickWeaponButtonRight();
		}
	}
	void ClickWeaponButtonRight()
	{
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			if( m_IsTutorialCanUseSelectWeapon )
			{
				SetWeapon( CSEquipmentPart.Pelt );
			}
		}
		else
		{
			// Cycle order Pistol, Rifle, Hand, Pelt, then back to Pistol. ClickWeaponButtonLeft
			// runs the same ring the other way.
			if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pistol )
			{
				SetWeapon( CSEquipmentPart.Rifle );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Rifle )
			{
				SetWeapon( CSEquipmentPart.Hand );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Hand )
			{
				SetWeapon( CSEquipmentPart.Pelt );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pelt )
			{
				SetWeapon( CSEquipmentPart.Pistol );
			}
		}
	}
	void ClickWeaponButtonLeft()
	{
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			if( m_IsTutorialCanUseSelectWeapon )
			{
				SetWeapon( CSEquipmentPart.Pelt );
			}
		}
		else
		{
			if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pistol )
			{
				SetWeapon( CSEquipmentPart.Pelt );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Rifle  )
			{
				SetWeapon( CSEquipmentPart.Pistol );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Hand  )
			{
				SetWeapon( CSEquipmentPart.Rifle );
			}
			else if( m_NowWeaponEquipmentPart == CSEquipmentPart.Pelt  )
			{
				SetWeapon( CSEquipmentPart.Hand );
			}
		}
	}
	void ClickMagazineBtn()
	{
		// Opens the ammo store with the bullet of the current weapon already selected.
		CSWeaponData weaponData = CSPlayerData.Instance.GetEquipmentWeapon( m_NowWeaponEquipmentPart );
		CSItem item = CSItemManager.Instance.GetDataByID( weaponData.m_BulletID );
		ShowStore( CSStoreType.Ammo, item.m_ID );
	}
	
	void ClickWeaponPistolBtn()
	{
		SetWeapon( CSEquipmentPart.Pistol );
	}
	
	void ClickPauseBtn()
	{
		// Pausing is blocked during tutorials. ClickPlayBtn undoes each of these steps: the panel,
		// invincibility, the pause flag, touch control and the player pause event.
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			return;
		}
		
		m_Pause_Object.SetActive( true );
		CSPlayerControllerScript.Instance.m_Invincible = true;
		CSGameManager.s_IsPause 					= true;
		m_EasyTouch.gameObject.SetActive( false );
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( true );
	}
	void ClickPlayBtn()
	{
		m_Pause_Object.SetActive( false );
		CSPlayerControllerScript.Instance.m_Invincible = false;
		CSGameManager.s_IsPause 					= false;
		m_EasyTouch.gameObject.SetActive( true );
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( false );

	}
	
	void ClickItemBtn()
	{
		// ClickItemBtn and CloseChooseItemPanel are a pair. The first pauses play and makes the
		// player invincible while the item chooser is open; the second undoes both.
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			return;
		}
		
		m_EasyTouch.gameObject.SetActive( false );
		CSGameManager.s_IsPause 					= true;
		CSPlayerControllerScript.Instance.m_Invincible = true;
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( true );
		
		m_ChooseItem.SetActive( true );
		m_ChooseItemScript.Show();
	}
	public void CloseChooseItemPanel()
	{
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			return;
		}
		
		m_EasyTouch.gameObject.SetActive( true );
		CSGameManager.s_IsPause 					= false;
		
		CSPlayerControllerScript.Instance.m_Invincible = false;
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( false );
		
		m_ChooseItem.SetActive( false );
	}
	private void ClickRunAwayBtn()
	{
		// The confirm dialog opens first. Bullet counts are then sent to the server at once,
		// whether or not retreat is confirmed, but only when both the server flag and the socket
		// are up.
		CSMessage.Instance.ShowChooseButtonDataKey( "Message_Retreat", ClickRunAwayYesBtn, null, string.Empty, string.Empty );
		if( CSCoreObjectScript.Instance.IsConnectToServer && CSSocketClient.Instance.Connected() )
		{
			CSGameManager.Instance.UpdateWeaponBulletCountToClientAndServer( null );
		}
	}
	private void ClickRunAwayYesBtn()
	{
		CSGameManager.Instance.UpdatePlayerData();
		CSGameManager.Instance.LeaveBattle();
	}
	//----------------------------------------------------
	public void ChangeHealthIcon( float Health )
	{
		// A drop in health compared with the last call starts the damage flash; DamageFadeOut
		// fades it back out.
		if( m_NowHealth > Health )
		{
			CSCommonFunctionScript.AlphaBlending( m_DamagePanel, m_DamageTime, m_DamageAlphaMax, DamageFadeOut, 0 );
		}
		m_NowHealth 								= Health;
		float healthPercent 						= 100;
		if( CSPlayerControllerScript.Instance != null )
		{
			vp_PlayerDamageHandler damageHandler 	= CSPlayerControllerScript.Instance.GetComponent<vp_PlayerDamageHandler>();
			if( damageHandler != null )
			{
				// Shown as a whole percent, rounded down: 37 of 50 gives 74. It stays 100 when the
				// player controller or its damage handler is missing.
				healthPercent 						= Mathf.Floor( m_NowHealth / damageHandler.MaxHealth * 100 );
			}
		}
		
		// The left item pulses while current percent plus that item's m_Value is below 100: at 74
		// with a value of 30 the sum is 104, so it stops. The right item pulses whenever the
		// percent is below 100.
		if( healthPercent + m_ItemL.m_Value < 100 )
		{
			m_GameItemL.StartSoftEffect();
		}
		else
		{
			m_GameItemL.StopSoftEffect();
		}
		
		if( healthPercent < 100 )
		{
			m_GameItemR.StartSoftEffect();
		}
		else
		{
			m_GameItemR.StopSoftEffect();
		}
		
		m_HealthNumber.text 						= healthPercent.ToString();
		
		CSGameManager.Instance.SetEndHealth( healthPercent );
		
		// Uses the raw health, not the percent, to show or hide the death box.
		if( Health <= 0 )
		{
			m_DieBox.gameObject.SetActive( true );
		}
		else
		{
			m_DieBox.gameObject.SetActive( false );
		}
	}
	void DamageFadeOut()
	{
		CSCommonFunctionScript.AlphaBlending( m_DamagePanel, m_DamageTime, 0, null, 0 );
	}
	void GameOver()
	{
		m_Failed_Object.SetActive( false );
		m_EasyTouch.gameObject.SetActive( false );
		// Opens the result panel as a defeat; ClearShowResult passes false for a win.
		ShowResult( true );
	}
	void ShowResult( bool IsDie = false )
	{
		HideUI();
		m_EasyTouch.gameObject.SetActive( false );
		// Saved so that LoadingGameOverFinish, which runs after the async load, can pass it to the
		// game-over panel.
		m_IsDie 									= IsDie;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( "GameOverPanel", "UIPanels", true, LoadingGameOverFinish, CSCoreObjectScript.Instance.UIRoot  );
	}
	private void LoadingGameOverFinish( GameObject _Panel )
	{
		CSGameOverMananger gameOver 				= _Panel.gameObject.GetComponent<CSGameOverMananger>();
		gameOver.SetCloseCallback( CloseGame , m_IsDie );
	}
	private void CloseGame()
	{
		CSGameManager.Instance.LeaveBattle();
	}
	
	//起始選單
	public void InitSlot( CSSlot.CSSlotType Type, string SlotID )
	{
		// Only one slot panel at a time; the guard holds only once LoadingCallBack has stored the
		// root.
		if( m_LaBarRoot != null )
		{
			return;
		}
		m_SlotType									= Type;
		m_SlotID 									= SlotID;
		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial( null );//提示說要玩遊戲
		HideUI();
		m_EasyTouch.gameObject.SetActive( false );
		
		// The player object and its audio listener are turned off while the slot plays;
		// DestroySlot turns them back on.
		CSGameManager.Instance.OnPlayerSetActive( false );
		if( CSPlayerControllerScript.Instance != null )
		{
			CSPlayerControllerScript.Instance.SetAudioListenerActive( false );
		}
		
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( "LaBarRoot", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot );
	}
	private void LoadingCallBack( GameObject _Panel )
	{
		m_LaBarRoot									= _Panel;
		m_SlotScript 								= m_LaBarRoot.GetComponent<CSSlotScript>();
		m_SlotScript.Show( m_SlotType, m_SlotID );
		// When the slot result comes in, InitMoveSlot schedules the slide-out, and the Done button
		// of the back UI can start it earlier through MoveSlot.
		m_SlotScript.m_ResultCallback 				= InitMoveSlot;
		
		CSMenuPanelManager.Instance.ShowBackUI( "Title_Slot", MoveSlot, "Done" );
		CSGameManager.s_IsPause 					= true;
		
		
		// Starts 1000 units below and slides up to the centre in 0.3 seconds.
		m_LaBarRoot.transform.localPosition 		= new Vector3( 0, -1000, 0 );
		CSCommonFunctionScript.LocalMoveTo( m_LaBarRoot.transform, Vector3.zero, 0.3f, EaseType.Linear, null, 0 );
	}

	//真正的移動動作
	public void ShowWaveSlot( string WaveID , System.Action WaveSlotCallback )
	{
		m_WaveLevel 								= CSLevelManager.Instance.GetDataByID( WaveID );
		// If the wave has no level or no slot data, the callback runs at once and no slot is
		// shown.
		if( m_WaveLevel == null )
		{
			WaveSlotCallback();
			return;
		}
			
		CSSlot slot 								= CSSlotDataManager.Instance.GetDataByID( m_WaveLevel.m_SlotID );
		
		if( slot == null )
		{
			WaveSlotCallback();
			return;
		}

		// Stored for WaveSlotMoveFinish, which calls it after the slot panel has closed.
		m_WaveSlotCallback							= WaveSlotCallback;
		
		InitSlot( CSSlot.CSSlotType.Mission , m_WaveLevel.m_SlotID );
	}
	
	//延遲等動畫撥放完成
	void InitMoveSlot()
	{
		// Waits five seconds for the slot animation. MoveSlot ignores this call if Done has
		// already closed the panel or a slide-out is running.
		Invoke( "MoveSlot", 5f );
	}
	
	//停止拉霸 kill真正撥放
	void MoveSlot()
	{
		if( m_LaBarRoot == null )
		{
			return;
		}
		if( m_SlotIsInMoving )
		{
			return;
		}
		m_SlotIsInMoving 							= true;
		CSMenuPanelManager.Instance.SetVisible( false );
		// The slot type decides which finish handler runs after the panel slides back down.
		if( m_SlotType == CSSlot.CSSlotType.Die )
		{
			CSCommonFunctionScript.LocalMoveTo( m_LaBarRoot.transform, new Vector3( 0, -1000, 0 ), 0.3f, EaseType.Linear, DieSlotMoveFinish, 0 );
		}
		else
		{
			CSCommonFunctionScript.LocalMoveTo( m_LaBarRoot.transform, new Vector3( 0, -1000, 0 ), 0.3f, EaseType.Linear, WaveSlotMoveFinish, 0 );
		}
	}
	void WaveSlotMoveFinish()
	{
		m_SlotIsInMoving 							= false;
		DestroySlot();
		
		ShowUI();
		// The next wave ID is the current one read as an integer plus one: "1003" looks up "1004".
		// With no next wave, the clear banner shows after a second and the wave callback is not
		// called.
		CSLevel nextWaveLevel						= CSLevelManager.Instance.GetDataByID( ( int.Parse( m_WaveLevel.m_ID ) + 1 ).ToString() );
		if( nextWaveLevel == null )
		{
			m_DieBox.gameObject.SetActive(true);
			Invoke( "ShowClear", 1f );
			return;
		}
		
		if( m_WaveSlotCallback != null )
		{
			m_WaveSlotCallback();
			m_WaveSlotCallback						= null;
		}
	}
	
	//輪盤關閉 LevelManager相對應的死亡制度
	public void ShowDieSlot( System.Action<float> ReliveCallback )// Count Death拉霸
	{
		CSGameManager.s_IsPause 					= true;
		CSPlayerControllerScript.Instance.m_Invincible 		= true;
		m_ReliveCallback							= ReliveCallback;
		m_EasyTouch.gameObject.SetActive( false );
		m_Failed_Object.SetActive( true );
		m_DieBox.gameObject.SetActive( false );
		CSTutorialManager.Instance.ShowTutorial( TutorialType.DieSlot );
	}
	
	//開啟死亡版
	void ClickDieSlot()
	{
		m_Failed_Object.SetActive( false );
		// The first slot entry of type Die is the one that is played.
		ArrayList slot 								= CSSlotDataManager.Instance.GetDataByType( CSSlot.CSSlotType.Die );
		CSSlot slotData 							= slot[0] as CSSlot;
		InitSlot( CSSlot.CSSlotType.Die, slotData.m_ID );
	}
	void DieSlotMoveFinish()
	{
		m_SlotIsInMoving 							= false;
		// Read before DestroySlot, which sets m_SlotScript to null.
		bool IsSlot 								= m_SlotScript.IsSlot();
		
		ShowUI();
		
		DestroySlot();
		
		if( !IsSlot )
		{
			GameOver();
		}
		else
		{
			if( m_ReliveCallback != null )
			{
				vp_PlayerDamageHandler damageHandler = CSPlayerControllerScript.Instance.GetComponent<vp_PlayerDamageHandler>();
				// A winning slot revives the player at full MaxHealth through the stored callback,
				// which then runs only once. A losing one goes to GameOver.
				m_ReliveCallback( damageHandler.MaxHealth );
				m_ReliveCallback					= null;
			}
			m_EasyTouch.gameObject.SetActive( true );
		}
	}
	
	//讓toturial 教學能夠跳起來
	private void TutorialFinish()
	{
		vp_FPPlayerEventHandler.Instance.Pause.Set( false );
	}
	
	//關閉
	void DestroySlot()
	{
		if( m_LaBarRoot != null )
		{
			Destroy( m_LaBarRoot );
			m_LaBarRoot 							= null;
		}
		m_SlotScript 								= null;
		
		CSGameManager.Instance.OnPlayerSetActive( true );
		if( CSPlayerControllerScript.Instance != null )
		{
			CSPlayerControllerScript.Instance.SetAudioListenerActive( true );
		}
		
		// Restores normal play after either slot type. In a tutorial the player events are paused
		// again until the tutorial step calls TutorialFinish.
		CSMenuPanelManager.Instance.SetVisible( false );
		CSGameManager.s_IsPause 					= false;
		CSPlayerControllerScript.Instance.m_Invincible 		= false;
		
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			vp_FPPlayerEventHandler.Instance.Pause.Set( true );
			
			CSTutorialManager.Instance.Click();
			CSTutorialManager.Instance.DoTutorial( TutorialFinish );
		}
	}
	
	//商城開啟
	public void ShowStore( CSStoreType _Type , string SelectItemID )
	{
		if( CSTutorialManager.Instance.IsInTutorial() )
		{
			return;
		}
		
		// Bullet counts are synced before the store opens: to client and server when the server
		// flag and socket are both up, to the client alone when there is no server. With the flag
		// on but the socket down, neither sync runs.
		if( CSCoreObjectScript.Instance.IsConnectToServer )
		{
			if( CSSocketClient.Instance.Connected() )
			{
				CSGameManager.Instance.UpdateWeaponBulletCountToClientAndServer( null );
			}
		}else{
			CSGameManager.Instance.UpdateWeaponBulletCountToClient( null );
		}
		CSGameManager.s_IsPause 					= true;
		
		m_EasyTouch.gameObject.SetActive( false );
		CSPlayerControllerScript.Instance.m_Invincible 		= true;
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( true );
		
		// Kept for LoadingStoreFinish, which runs after the async load and opens the store on this
		// type and item.
		m_StoreType 								= _Type;
		m_SelectItemID 								= SelectItemID;
		
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync( "StorePanel", "UIPanels", true, LoadingStoreFinish, CSCoreObjectScript.Instance.UIRoot );
	}
	private void LoadingStoreFinish( GameObject _Panel )
	{
		CSStoreScript store 						= _Panel.gameObject.GetComponentInChildren<CSStoreScript>();
		store.SetCloseCallback( CloseStorePanel );
		// A purchase refreshes the quick item buttons, and the chooser too if it is open.
		store.SetBuyCallback( UpdateUseItem );
		store.Show( m_StoreType, m_SelectItemID );
	}
	public void CloseStorePanel()
	{
		// Bullets are reloaded from the stored counts before play resumes, so purchases take
		// effect.
		CSGameManager.Instance.ReloadGammingWeaponBullet();
		
		CSGameManager.s_IsPause 					= false;
		m_EasyTouch.gameObject.SetActive( true );
		CSPlayerControllerScript.Instance.m_Invincible 		= false;
		
		vp_FPPlayerEventHandler.Instance.Pause.Set( false );

	}
	
	private void SetUsedItemVisible( bool IsVisible )
	{
		m_GameItemL.gameObject.SetActive( IsVisible );
		m_GameItemR.gameObject.SetActive( IsVisible );
	}
	private void UpdateUseItem()
	{
		CSItem ItemL 								= CSItemManager.Instance.GetDataByID( m_GameItemID_L );
		m_GameItemL.SetData( m_ChooseItemScript, ItemL );

		CSItem ItemR 								= CSItemManager.Instance.GetDataByID( m_GameItemID_R );
		m_GameItemR.SetData( m_ChooseItemScript, ItemR );
		// Shows the chooser again while it is open, so it picks up the new data.
		if( m_ChooseItemScript.IsShow() )
		{
			m_ChooseItemScript.Show();
		}
	}
	
	public void UseItem( CSItem Item )
	{
		CloseChooseItemPanel();
		
		bool IsExist = false;
		// Counts uses per item ID: using the same ID twice leaves one entry with count 2.
		foreach( CSItemData item in m_UseItemDataArray )
		{
			if( item.m_ID == Item.m_ID )
			{
				item.m_Count++;
				IsExist = true;
			}
		}
		
		if( !IsExist )
		{
			CSItemData tempItem = new CSItemData();
			tempItem.m_ID = Item.m_ID;
			tempItem.m_Count = 1;
			m_UseItemDataArray.Add( tempItem );
			
		}
	}
    //陀螺儀相對應的GUI
	public void ClickHomeGyroButton()
	{
		FPSCameraScript fpsCamera = CSPlayerControllerScript.Instance.m_FPCamera.GetComponent<FPSCameraScript>();
		fpsCamera.m_IsHomeGyro = true;	
	}
	
	private void CheckGyroUse()
	{
		if( CSPlayerData.Instance.GetControl() == (int)ControlType.Gyroscope )
		{
			m_HomeGyroButton.gameObject.SetActive( true );	
		}
		else
		{
			m_HomeGyroButton.gameObject.SetActive( false );	
		}
	}
	
	private void UpdateZombieIndicator()
	{
		if( m_FPSCamera == null )
		{
			return;
		}

		int leftZombies = 0;
		int rightZombies = 0;
		
		for( int listNum = 0; listNum < m_ZombieList.Count; ++listNum )
		{
			// Unity objects compare equal to null once destroyed, so those entries are removed.
			// The index steps back so the next entry is not skipped.
			if( m_ZombieList[listNum] == null )
			{
				m_ZombieList.RemoveAt( listNum );
				--listNum;
			}else{
				CSZombieBaseScript zombieBase = m_ZombieList[listNum].GetComponent<CSZombieBaseScript>();
				if( zombieBase == null )
				{
					continue;
				}
				
				// Only zombies that are not visible and still alive are counted for the arrows.
				if( !zombieBase.m_IsZombieVisible && zombieBase.m_CurrentHealth > 0 )
				{
					Vector3 cameraRightVec = m_FPSCamera.transform.right;
					Vector3 dirCameraToZombie = m_ZombieList[listNum].transform.position - m_FPSCamera.transform.position;
					// The sign of the dot with the camera's right vector picks the side: right
					// (1,0,0) and offset (-3,0,5) give -3, so the zombie counts as left. Zero also
					// counts as left.
					float dotcrossResult = Vector3.Dot( cameraRightVec, dirCameraToZombie );
					if( dotcrossResult > 0 )
					{
						++rightZombies;
					}else{
						++leftZombies;
					}
				}else{
					continue;
				}
			}
		}
		
		if( rightZombies > 0 )
		{
			m_ArrowRight.gameObject.SetActive( true );
		}else{
			m_ArrowRight.gameObject.SetActive( false );
		}
		if( leftZombies > 0 )
		{
			m_ArrowLeft.gameObject.SetActive( true );
		}else{
			m_ArrowLeft.gameObject.SetActive( false );
		}
	}
	
	public void OnJoystickMoveStart(MovingJoystick move)
	{
		Debug.Log( "OnJoystickMoveStart!!!!!!" );
		m_IsJoyStickMove = true;
		// Starting to move cancels a held fire press; in control mode 2 FireBtnDown also ignores
		// presses while m_IsJoyStickMove is set.
		if( CSGameManager.Instance.IsFireBtnClick )
		{
			CSGameManager.Instance.IsFireBtnClick	= false;
		}
	}
	
	public void OnJoystickMoveEnd(MovingJoystick move)
	{
		Debug.Log( "OnJoystickMoveEnd!!!!!!" );
		m_IsJoyStickMove = false;
	}
}
