/*
 * Runs the store panel: Start opens the Ammo tab, and Show rebuilds the item strip for a tab with
 * a coroutine that creates one entry per frame. BuyItem sends a purchase, and its reply,
 * buyItemS2C, updates the balance and item counts. Offline, BuyItem builds that reply itself and
 * passes it through the socket manager's OnReceive, so both paths end in the same handler.
 * SetCloseCallback switches to the battle layout. That changes the tab buttons, limits Ammo to the
 * equipped weapons' bullets and makes Close call the callback instead of returning to the menu.
 */
using UnityEngine;
using System.Collections;

public class CSStoreScript : MonoBehaviour 
{
	public UIPanel      m_Panel;
	public GameObject   m_NormalObject;
	public GameObject	m_BattleObject;
	public CSButton[]  m_Button;
	public CSButton[]  m_ButtonBattle;
	/// <summary>
	/// Stays at the enum default until the first Show, which is how Start tells that no tab has
	/// been opened.
	/// </summary>
	private CSStoreType m_StoreType;
	/// <summary>
	/// Remembered from BuyItem so buyItemS2C knows whether the reply's coin value is the new Coin
	/// or the new Ticket.
	/// </summary>
	private CSStoreCostType m_CostType;
	
	public GameObject   m_ItemPrefab;
	public UIScrollView m_ItemScrollView;
	
	/// <summary>
	/// Created entry objects in creation order; its count sets the next entry's x position.
	/// m_ItemScriptArray holds their CSStoreItem components in the same order.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList ();
	private ArrayList m_ItemScriptArray = new ArrayList ();

	private System.Action m_CloseCallback;
	private System.Action m_BuyCallback;
	private string        m_SelectItemID = string.Empty;

	public UISprite m_Box;
	public UILabel m_CoinS;
	public UILabel m_CoinG;

	void Awake ()
	{
		// Registered here and removed in OnDestroy; buyItemS2C has the name of the reply message
		// that BuyItem feeds in offline.
		CSSocketClientManager.Instance.AddMessageReceiver (gameObject);
		
		m_Box.gameObject.SetActive (false);
		m_BattleObject.gameObject.SetActive (false);

		CSTutorialManager.Instance.DoTutorial();
	}

	void Start () 
	{
		CSElnerelAPI.Instance.enter_store(CSPlayerData.Instance.GetLoginID(), CSPlayerData.Instance.LoginDate.ToString());
		
		if (Time.timeScale != 0f) {
			CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);
		}
		// The default tab opens only if nothing was shown before Start, so a Show called right
		// after instantiation keeps its tab.
		if (m_StoreType == default(CSStoreType)) {
			Show(CSStoreType.Ammo);
		}

	}
	
	void ShowTypeButton()
	{
		CSButton[] Array;
		// The battle button set is used whenever a close callback exists. Tab n disables button n
		// - 1, so the current tab's button can't be pressed again.
		if (m_CloseCallback == null) {
			Array = m_Button;
		} else {
			Array = m_ButtonBattle;
		}
		foreach (CSButton Button in Array) 
		{
			Button.SetIsCanClick(true);
		}
		Array [(int)m_StoreType - 1].SetIsCanClick(false);
	}
	
	void OnDestroy ()
	{
		CSSocketClientManager.Instance.RemoveMessageReceiver (gameObject);
		Clear ();
	}
	
	void Clear ()
	{
		if (m_ItemArray != null) {
			foreach (GameObject Item in m_ItemArray) {
				Destroy (Item);
			}
			m_ItemArray.Clear ();
		}
		m_ItemScriptArray.Clear ();
	}

	void Close ()
	{
		// The rest of this method still runs, since Unity destroys the object at the end of the
		// frame; OnDestroy then clears the entries.
		Destroy(gameObject);
		if (m_CloseCallback == null) {
			CSMenuPanelManager.Instance.SetOnClickButton(CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
		} else {
			m_CloseCallback();
		}
		
		// Drops the UpdateCoin hook that LoadPurchasePanelFinish set.
		CSIAPEventListenerScript.Instance.SetSucceedCallback(null);
	}

	/// <summary>
	/// Call this before Start's first Show so the battle tab buttons and the Ammo filter apply to
	/// the first list.
	/// </summary>
	public void SetCloseCallback(System.Action CloseCallback)
	{
		m_CloseCallback = CloseCallback;

		m_Box.gameObject.SetActive (true);
		m_NormalObject.gameObject.SetActive (false);
		m_BattleObject.gameObject.SetActive (true);

		UpdateCoin ();
	}
	public void SetBuyCallback(System.Action BuyCallback)
	{
		m_BuyCallback = BuyCallback;
	}

	public void UpdateCoin()
	{
		m_CoinS.text = CSPlayerData.Instance.Ticket.ToString ();
		m_CoinG.text = CSPlayerData.Instance.Coin.ToString ();
	}

	public void Show(CSStoreType StoreType, string SelectItemID = "")
	{
		// Reopening the current tab does nothing, even with a different SelectItemID.
		if (StoreType == m_StoreType) {
			return;
		}

		m_StoreType = StoreType;
		m_SelectItemID = SelectItemID;
		ShowTypeButton ();

		// Old entries are destroyed and any running fill coroutine is stopped before the new one
		// starts, so only the new tab fills the strip.
		Clear ();
		StopAllCoroutines ();
		StartCoroutine (ShowAsync ());
	}

	void NewItem(CSStore _Data)
	{
		GameObject Item = Instantiate (m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Item.transform.parent = m_ItemScrollView.transform;
		Item.transform.localScale = Vector3.one;
		// Entries are laid out 420 units apart along x: the third entry (count 2) goes to x = 840.
		Item.transform.localPosition = new Vector3 (420 * m_ItemArray.Count, 0, 0);
		m_ItemArray.Add (Item);

		CSStoreItem StoreItem = Item.gameObject.GetComponent<CSStoreItem> ();
		StoreItem.SetData (this, _Data, m_SelectItemID);
		m_ItemScriptArray.Add (StoreItem);

		m_ItemScrollView.ResetPosition ();
	}

	private IEnumerator ShowAsync ()
	{
		
		ArrayList _AllData = CSStoreDataManager.Instance.GetAllDataByType (m_StoreType);
		
		CSWeaponData _WeaponData1 = CSPlayerData.Instance.GetEquipmentWeapon (CSEquipmentPart.Pistol);
		CSWeaponData _WeaponData2 = CSPlayerData.Instance.GetEquipmentWeapon (CSEquipmentPart.Rifle);
		CSWeaponData _WeaponData3 = CSPlayerData.Instance.GetEquipmentWeapon (CSEquipmentPart.Pelt);
		
		// The first pass puts entries whose base ID matches the selection at the start of the
		// strip; it still waits a frame for every record.
		foreach (CSStore _Data in _AllData) {
			if (_Data.m_BaseID == m_SelectItemID) {
				NewItem (_Data);
			}
			yield return null;
		}
		
		foreach (CSStore _Data in _AllData) {
			// In battle mode on the Ammo tab, a record whose base ID isn't the bullet of the
			// equipped pistol, rifle or pelt is skipped without a frame wait.
			if ((m_CloseCallback != null) && (m_StoreType == CSStoreType.Ammo) 
				&& (_Data.m_BaseID != _WeaponData1.m_BulletID) 
				&& (_Data.m_BaseID != _WeaponData2.m_BulletID) 
				&& (_Data.m_BaseID != _WeaponData3.m_BulletID)) {
				continue;
			}
			
			// Selected records were already added by the first pass.
			if (_Data.m_BaseID != m_SelectItemID) {
				NewItem (_Data);
			}
			yield return null;
		}
		
		m_ItemScrollView.ResetPosition ();
		yield return null;
	}
	
	public void BuyItem(CSStore StoreData, CSStoreCostType CostType)
	{
		CSTutorialManager.Instance.Click ();
		
		// The wait message stays up until buyItemS2C hides it.
		CSMessage.Instance.ShowLoadingTextKey ("Message_WaitServer", true);
		m_CostType  = CostType;
		Hashtable parameter = new Hashtable ();
		if (CSCoreObjectScript.Instance.IsConnectToServer) {
			parameter.Add ("storeid", StoreData.m_ID);
			parameter.Add ("type", (int)CostType);
			CSSocketClientManager.Instance.SendSocketToServer ("buyItemC2S", parameter);
		} else {
			// Offline, the reply is built here. The item's new count is the purchase amount plus
			// the owned amount, so 10 bought with 25 owned gives 35. The coin value is the chosen
			// currency's balance minus its price.
			ArrayList itemDatas = new ArrayList ();
			CSItem _Item = CSItemManager.Instance.GetDataByID (StoreData.m_Item.m_ID);
			
			Hashtable itemData = new Hashtable ();
			itemData.Add ("itemid", StoreData.m_Item.m_ID);
			itemData.Add ("count", StoreData.m_Amount + _Item.m_NowUserAmount);
			itemDatas.Add (itemData);
			
			parameter.Add ("result", 0);
			if (m_CostType == CSStoreCostType.Glod) {
				parameter.Add ("coin", CSPlayerData.Instance.Coin - StoreData.m_Cost_G);
			} else {
				parameter.Add ("coin", CSPlayerData.Instance.Ticket - StoreData.m_Cost_S);
			}
			parameter.Add ("itemDatas", itemDatas);
			
			CSSocketClientManager.Instance.OnReceive ("buyItemS2C", parameter);
		}
	}

	void buyItemS2C(Hashtable parameter)
	{
		CSMessage.Instance.Hide ();
		// The wait message is hidden whatever the result. Result 0 applies the purchase, while 1,
		// 3 and 4 are only logged.
		int result = int.Parse (parameter ["result"].ToString ());
		if (result == 0) {
			CSLog.Instance.ShowLog("getItemsDataS2C 成功");
			
			int _Cash = int.Parse (parameter ["coin"].ToString ());
			// The reply's coin value replaces the balance of the currency chosen in BuyItem.
			if (m_CostType == CSStoreCostType.Glod) {
				CSPlayerData.Instance.Coin = _Cash;
			} else {
				CSPlayerData.Instance.Ticket = _Cash;
			}
			UpdateCoin ();
			
			ArrayList IDList = new ArrayList ();
			ArrayList AmountList = new ArrayList ();
			ArrayList itemDatas = parameter ["itemDatas"] as ArrayList;
			foreach (Hashtable itemData in itemDatas) {
				string _ItemID = itemData ["itemid"].ToString ();
				int    _Count = int.Parse (itemData ["count"].ToString ());
				
				// The received-items message lists the amount returned by SetItemAmount, not the
				// reply's count.
				_Count = CSItemManager.Instance.SetItemAmount (_ItemID, _Count);
				
				IDList.Add (_ItemID);
				AmountList.Add (_Count);
			}
			
			// The balance changed, so every entry rechecks which of its buttons can be clicked.
			foreach (CSStoreItem _StoreItem in m_ItemScriptArray) {
				_StoreItem.ShowBuyButton();
			}
			
			CSMessage.Instance.ShowReceiveItemData ("Message_Received", IDList, AmountList, false);
			
			// With a buy callback set, the equipped weapons' bullets are reloaded before the
			// callback runs.
			if (m_BuyCallback != null) {
				CSGameManager.Instance.ReloadGammingWeaponBullet();
				m_BuyCallback();
			}
			
			CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.FIRST_TIME, VARIABLE_TYPE.FIRST_BUYTOOL, 1);
			CSTutorialManager.Instance.DoTutorial();
		} else if (result == 1) {
			CSLog.Instance.ShowLog ("getItemsDataS2C 無此storeID");
		} else if (result == 3) {
			CSLog.Instance.ShowLog ("getItemsDataS2C 金額不足");
		} else if (result == 4) {
			CSLog.Instance.ShowLog ("getItemsDataS2C 無此道具");
		}
	}
	
	void ClickAmmoButton()
	{
		Show(CSStoreType.Ammo, m_SelectItemID);
	}
	
	void ClickItemButton()
	{
		Show(CSStoreType.Item, m_SelectItemID);
	}
	
	void ClickCapsuleButton()
	{
		Show(CSStoreType.Capsule, m_SelectItemID);
	}
	
	void ClickRepairButton()
	{
		Show(CSStoreType.Repair, m_SelectItemID);
	}
	
	void ClickBacksButton()
	{
		Show(CSStoreType.Packs, m_SelectItemID);
	}

	void ClickAddButton()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync ("PurchasePanel"
		                                           , "UIPanels", true, LoadPurchasePanelFinish
		                                           , CSCoreObjectScript.Instance.UIRoot);
	}

	void LoadPurchasePanelFinish(GameObject _Panel)
	{
		// Lets a completed in-app purchase refresh the balance labels; Close removes this hook.
		CSIAPEventListenerScript.Instance.SetSucceedCallback(UpdateCoin);
	}
}
