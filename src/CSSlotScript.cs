/*
 * Runs one slot-machine screen. Show picks the slot type and ID, and OnStartBtn starts a spin once
 * the coin check passes. StartPlay either asks the server for a result or, offline, builds one
 * with m_SlotAlgorithm and passes it to the socket manager's OnReceive under the slotActionS2C
 * name. slotActionS2C records won items and coins and schedules BeginPlay, which sets every
 * CSSlotScroll spinning and stops the first after m_PlayTime. Each stopping reel then stops the
 * next through SetSlotScrollStop and reports to StopScroll. Once all reels have stopped,
 * ShowResultEffect shows lines and rewards and clears m_IsInSlot, which blocks new spins and the
 * popup while true.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using Holoville.HOTween;

public class CSSlotScript : MonoBehaviour {
	public UIPanel m_Panel;
	public CSSlotAlgorithm m_SlotAlgorithm;
	/// <summary>
	/// Chooses the cost display, the coin check and which argument of the play table gets the
	/// package data; Show overwrites it.
	/// </summary>
	private CSSlot.CSSlotType m_SlotType=CSSlot.CSSlotType.Gold;
	public GameObject m_TutorialBtn;
	public GameObject m_StartBtn;

	public CSSlotScroll[] m_SlotScroll;
	public GameObject[] m_Line;
	public UILabel[] m_BounsValue;

	public float m_PlayTime=2.0f;
	public float m_MoveSpeed=50;
	public float m_WaitMoveSpeed=10;

	public GameObject m_PlayTable;
	public CSPlayTable m_PlayTableScript;

	public GameObject m_PopupItem;
	public GameObject m_PopupAttach;
	public UITexture m_PopupMenuBG;
	public CSSlotPopupItem m_CSSlotPopupScript_Popup;
	public CSSlotPopupItem m_CSSlotPopupScript_Die;

	public GameObject m_CostPopup;
	public GameObject m_CostDie;
	public GameObject m_CostFree;

	public CSItemPic[] m_RewardPic;
	public UILabel[] m_RewardText;
	public UILabel m_MoveLabel;
	public UILocalize m_MoveLocalize;
	/// <summary>
	/// Last banner text index shown; it starts at 0, so the first key shown is Slot_Text1.
	/// </summary>
	private int m_TextIndex=0;
	public int m_TextNum = 3;
	public UILabel m_FailText;
	string m_SlotID;

	CSSlotData m_SlotRseultData;

	/// <summary>
	/// Parallel lists filled by slotActionS2C: entry i of m_ReceiveItemID, an item ID as a string,
	/// goes with count i of m_ReceiveItemNum.
	/// </summary>
	ArrayList m_ReceiveItemID=new ArrayList();
	ArrayList m_ReceiveItemNum=new ArrayList();

	bool m_IsSlot=false;//跑不跑
	bool m_IsInSlot=false;//在不在進行中

	void Awake(){
		m_TutorialBtn.SetActive(true);
		m_StartBtn.SetActive(false);
		m_FailText.gameObject.SetActive(false);
		m_CostPopup.gameObject.SetActive(false);
		m_CostDie.gameObject.SetActive(false);
		m_CostFree.gameObject.SetActive(false);

		StartInit();
		HidePlayTable();
		HideAllReward();
		ShowMoveText();

		// Registered here and removed in OnDestroy, so server replies reach this object only while
		// it exists.
		CSSocketClientManager.Instance.AddMessageReceiver( gameObject );
	}

	void OnDestroy(){
		CSSocketClientManager.Instance.RemoveMessageReceiver( gameObject );
		CSGlow11Camera.Instance.SetEanble(false);
	}
	// Use this for initialization
	void Start () {
		CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha,CSGlobal.InitScale,CSGlobal.FadeTime);	
		SetPopupItem();
	}
	
	private int m_FinishCount=0;
	public static int s_Row=3;
	public static int s_Column=5;
	/// <summary>
	/// Counts reels that have built their items; each CSSlotScroll calls this once at the end of
	/// ShowAsync.
	/// </summary>
	public void InitFinish(){
		m_FinishCount++;
		if (m_FinishCount<s_Column){
			return;
		}
	}
	/// <summary>
	/// Must run before a spin, because it sets m_SlotID and every data lookup here uses it. Mission
	/// hides the back button until ShowResultEffect shows it again.
	/// </summary>
	public void Show(CSSlot.CSSlotType Type, string SlotID){
		m_SlotType=Type;
		m_SlotID=SlotID;

		m_StartBtn.SetActive(true);
		m_CostPopup.gameObject.SetActive(false);
		m_CostDie.gameObject.SetActive(false);
		m_CostFree.gameObject.SetActive(false);
		if (m_SlotType==CSSlot.CSSlotType.Die){
			CSSlot Data=CSSlotDataManager.Instance.GetDataByID(m_SlotID);
			m_CSSlotPopupScript_Die.SetData(Data,null);
			m_CostDie.gameObject.SetActive(true);
		}else if (m_SlotType==CSSlot.CSSlotType.Gold){
			m_CostPopup.gameObject.SetActive(true);
			CSMenuPanelManager.Instance.SetBackButtonVisible(true);
		}else if (m_SlotType==CSSlot.CSSlotType.Mission){
			m_CostFree.gameObject.SetActive(true);
			CSMenuPanelManager.Instance.SetBackButtonVisible(false);//任務不需要返回
		}

		ShowSlot();
	}

	void ShowSlot(){
		CSSlot Data=CSSlotDataManager.Instance.GetDataByID(m_SlotID);
		// Each reel draws its own random pictures from the slot's package list and keeps that list
		// for building its items.
		foreach (CSSlotScroll Script in m_SlotScroll){
			//有沒有比較亂數就好
			Script.SetRandPic(Data.m_ItemPackageArray);
		};
	}
	void ShowPlayTable(){
		 m_PlayTable.SetActive(true);
		ArrayList Data=CSSlotDataManager.Instance.GetItemPackageDataByID(m_SlotID);
		// Mission data goes in the third argument, Die and Gold data in the first.
		if (m_SlotType==CSSlot.CSSlotType.Mission){
			m_PlayTableScript.Show(null,null,Data);
		}else if (m_SlotType==CSSlot.CSSlotType.Die){
			m_PlayTableScript.Show(Data,null,null);
		}else if (m_SlotType==CSSlot.CSSlotType.Gold){
			m_PlayTableScript.Show(Data,null,null);
		}
	}
	void HidePlayTable(){
		m_PlayTable.SetActive(false);
	}
	void OnStartBtn(){
		if (m_IsInSlot) {return;}
		// Gold and Die spins cost m_Cost coins, so with 100 coins and a cost of 150 the press is
		// ignored. Mission spins skip the check.
		if (m_SlotType==CSSlot.CSSlotType.Gold || m_SlotType==CSSlot.CSSlotType.Die){
			CSSlot Data=CSSlotDataManager.Instance.GetDataByID(m_SlotID);
			if (CSPlayerData.Instance.Coin-Data.m_Cost<0){
				return;
			}
		}
		// Closes the slot-choice popup so the slot cannot be switched mid-spin.
		m_PopupAttach.gameObject.SetActive(false);
		StartPlay();
	}
	void StartInit(){
		// Clears what the previous spin left: lines, item animations, bonus labels and the fail
		// text.
		HideAllLine();
		foreach (CSSlotScroll Script in m_SlotScroll){
			Script.StopAnimation();
		}
		foreach (UILabel Bouns in m_BounsValue){
			Bouns.gameObject.SetActive(false);
		}
		m_FailText.gameObject.SetActive(false);
	}
	public bool IsSlot(){
		return m_IsSlot;
	}
	void StartPlay(){
		m_IsSlot=true;
		m_IsInSlot=true;

		//目前不顯示按鈕
		if (m_SlotType==CSSlot.CSSlotType.Mission || m_SlotType==CSSlot.CSSlotType.Die){
			// Gold keeps its start button for further spins; Mission and Die hide it.
			m_StartBtn.SetActive(false);
		}
		
		StartInit();
		Hashtable parameter=new Hashtable();
		if (CSCoreObjectScript.Instance.IsConnectToServer==true){
			parameter.Add("slottype", m_SlotID);
			CSSocketClientManager.Instance.SendSocketToServer("slotActionC2S", parameter);
		}else{
			// The offline reply uses the keys the server sends. The new coin total is precomputed
			// as coins minus cost, and is 0 for Mission, which slotActionS2C ignores.
			ArrayList Data = m_SlotAlgorithm.GetRandData(m_SlotID);

			CSSlot SlotData = CSSlotDataManager.Instance.GetDataByID(m_SlotID);
			int slotpoint = 0;
			if (m_SlotType == CSSlot.CSSlotType.Die || m_SlotType==CSSlot.CSSlotType.Gold){
				slotpoint = CSPlayerData.Instance.Coin - SlotData.m_Cost;
			}
			//slot
			parameter.Add("result", 0);
			parameter.Add("slotvolist", Data);	
			parameter.Add("slotpoint", slotpoint);	
			CSSocketClientManager.Instance.OnReceive("slotActionS2C", parameter );
		}
	}
	/// <summary>
	/// result 0 is success; 1 and 2 log and end the spin, so a later spin or popup is taken again.
	/// </summary>
	public void slotActionS2C(Hashtable parameter){

		int result=int.Parse(parameter["result"].ToString());
		if (result==0){
			CSLog.Instance.ShowLog("slotActionS2C 成功");
			m_ReceiveItemID.Clear();
			m_ReceiveItemNum.Clear();

			ArrayList slotvolist=parameter["slotvolist"] as ArrayList;
			foreach (Hashtable item in slotvolist){
				// Parsing to int and back normalizes the ID, so "007" becomes "7" before any
				// lookup.
				int iItemID = int.Parse(item["itemid"].ToString());
				string ItemID = iItemID.ToString();
				int count =int.Parse(item["count"].ToString());
				m_ReceiveItemID.Add(ItemID);
				m_ReceiveItemNum.Add(count);
				// Items are credited now, before the reels start moving.
				CSItemManager.Instance.SetItemAddAmount(ItemID,count);
			}

			if (parameter.Contains("slotpoint")==true){
				int slotpoint = int.Parse(parameter["slotpoint"].ToString());
				if (m_SlotType==CSSlot.CSSlotType.Die || m_SlotType==CSSlot.CSSlotType.Gold){
					// The reply carries the new coin total, which replaces the local value instead
					// of being subtracted again.
					CSPlayerData.Instance.Coin=slotpoint;
				}
			}

			// BeginPlay's SetResultData and ShowResultEffect both read this, so it must be set
			// before BeginPlay is scheduled.
			m_SlotRseultData= m_SlotAlgorithm.GetResultData(slotvolist,m_SlotID);

			Invoke("BeginPlay",0.5f);
		}else if (result==1){
			CSLog.Instance.ShowLog("slotActionS2C 失敗");
			m_IsInSlot=false;
		}else if (result==2){
			CSLog.Instance.ShowLog("slotActionS2C slot 或 Gold不足");
			m_IsInSlot=false;
		}
	}
	public AudioSource m_Audio_Slot;
	public AudioSource m_Audio_Stop;
	public AudioSource m_Audio_Win;
	public AudioSource m_Audio_PlayCoin;
	private void BeginPlay(){
		foreach (CSSlotScroll Script in m_SlotScroll){		
			Script.StartPlay();
		}
		if (CSPlayerData.Instance.GetSound()){
			m_Audio_Slot.Play();
		}
		// Only the first reel is stopped on a timer; each later reel is stopped by the one before
		// it.
		Invoke("SlotScrollStopFirst", m_PlayTime);
		Invoke("SetResultData", 0.01f);
	}
	void SetResultData(){
		for (int i=0;i<m_SlotScroll.Length;i++){
			CSSlotScroll SlotScroll=m_SlotScroll[i];
			// Line data is 1-based: reel i reads GatLineData(i+1).
			ArrayList PicData=m_SlotRseultData.GatLineData(i+1);
			SlotScroll.ShowResultPic(PicData);
		}
	}
	public void SlotScrollStopFirst(){
		SetSlotScrollStop(0);
	}
	public void SetSlotScrollStop(int Index){
		// An index past the last reel is ignored, so the last reel's call to stop its successor
		// does nothing. Only a reel still in Play is switched to WaitStop.
		if (Index<m_SlotScroll.Length){		
			CSSlotScroll SlotScroll=m_SlotScroll[Index];
			if (SlotScroll.GetState()==CSSlotScroll.CSState.Play){
				SlotScroll.ChangeState(CSSlotScroll.CSState.WaitStop);
			}
		}
	}
	public System.Action m_ResultCallback;
	/// <summary>
	/// Each reel calls this as it stops. The stop sound plays every time, while spin audio ends and
	/// the result is scheduled only once every reel is in Stop.
	/// </summary>
	public void StopScroll(){
		bool IsAllStop=true;
		for (int i=0;i<m_SlotScroll.Length;i++){
			CSSlotScroll SlotScroll=m_SlotScroll[i];
			if (SlotScroll.GetState()!=CSSlotScroll.CSState.Stop){
				IsAllStop=false;
			}
		}
		if (CSPlayerData.Instance.GetSound()){
			m_Audio_Stop.Play();
		}
		if (IsAllStop==true){
			if (CSPlayerData.Instance.GetSound()){
				m_Audio_Slot.Stop();
			}
			Invoke("ShowResultEffect", 0.5f);
		}
	}
	void ShowResultEffect(){
		if (m_ReceiveItemID.Count>0){
			if (CSPlayerData.Instance.GetSound()){
				m_Audio_Win.Play();
			}
			for (int i=0;i<m_SlotScroll.Length;i++){
				CSSlotScroll SlotScroll=m_SlotScroll[i];		
				// Nonzero entries of a reel's line position list mark the items to animate.
				ArrayList LinePosData=m_SlotRseultData.GetLinePosList(i);
				SlotScroll.ShowAnimation(LinePosData);
			}
			
			for (int i=0;i<CSSlotAlgorithm.s_LineNum;i++){		
				int iBouns = m_SlotRseultData.GetBouns(i);
				// A line with a positive bonus gets its label and line shown; other lines stay
				// hidden from StartInit.
				if (iBouns > 0){
					UILabel Bouns=m_BounsValue[i];
					Bouns.text = "x"+iBouns.ToString();
					Bouns.gameObject.SetActive(true);
					SetLineActive(i,true);
				}
			}
		}
		if (m_SlotType==CSSlot.CSSlotType.Mission){
			CSMenuPanelManager.Instance.SetBackButtonVisible(true);
		}
		// Also runs on a losing spin, where it shows the fail text.
		ShowReceiveItemData();
		m_IsInSlot=false;


		// Cleared after one call, so a callback set from outside fires for one result only.
		if (m_ResultCallback!=null){
			m_ResultCallback();
			m_ResultCallback=null;
		}
	}
	void ShowMoveText(){
		// With m_TextNum 3 the keys run Slot_Text1, 2, 3, then 1 again.
		m_TextIndex++;
		if (m_TextIndex > m_TextNum)
			m_TextIndex = 1;
		m_MoveLocalize.key="Slot_Text"+m_TextIndex.ToString();
		m_MoveLocalize.Localize();
		// The label starts to the right at 700 plus its width, and each leg lasts (width+700)/200
		// seconds, so a 300-wide label takes 5 seconds per leg.
		m_MoveLabel.transform.localPosition=new Vector3(700+m_MoveLabel.width,0,0);
		CSCommonFunctionScript.LocalMoveTo(m_MoveLabel.transform,new Vector3(m_MoveLabel.width+30,0,0),(m_MoveLabel.width+700)/200.0f,EaseType.Linear,MoveFinish);
		StopAllCoroutines();
	}
	void MoveFinish(){
		CSCommonFunctionScript.LocalMoveTo(m_MoveLabel.transform,new Vector3(-10,0,0),(m_MoveLabel.width+700)/200.0f,EaseType.Linear,MoveOK,2.0f);
	}
	void MoveOK(){
		// Closes the loop: ShowMoveText, MoveFinish and MoveOK repeat while the object lives.
		Invoke("ShowMoveText",0);
	}

	void HideAllReward(){
		foreach (CSItemPic Pic in m_RewardPic){
			Pic.gameObject.SetActive(false);
		}
		foreach (UILabel Text in m_RewardText){
			Text.gameObject.SetActive(false);
		}
		m_FailText.gameObject.SetActive(false);
	}
	/// <summary>
	/// Pos is an on-screen reward slot and Index an entry in the received lists. The picture scale
	/// is read before it is zeroed so the picture can grow back to that size.
	/// </summary>
	void SetReward(int Pos,int Index){
		float Time=0.5f;
		CSItem Item=CSItemManager.Instance.GetDataByID(m_ReceiveItemID[Index].ToString());
		CSItemPic ItemPic=m_RewardPic[Pos];
		ItemPic.gameObject.SetActive(true);
		ItemPic.SetSprite(Item.m_PicName);
		ItemPic.Pic.alpha=0.0f;
		CSCommonFunctionScript.AlphaBlending(ItemPic.Pic,Time,1.0f);
		float Scale=ItemPic.transform.localScale.x;
		ItemPic.transform.localScale=new Vector3(0,0,0);
		CSCommonFunctionScript.LocalScaleTo(ItemPic.transform,new Vector3(Scale,Scale,Scale),Time,EaseType.Linear);
		
		UILabel ItemText=m_RewardText[Pos];
		ItemText.gameObject.SetActive(true);
		ItemText.text = "x " + m_ReceiveItemNum[Index].ToString();
		ItemText.alpha=0.0f;
		CSCommonFunctionScript.AlphaBlending(ItemText,Time,1.0f);
		ItemText.transform.localScale=new Vector3(0,0,0);
		CSCommonFunctionScript.LocalScaleTo(ItemText.transform,new Vector3(1.0f,1.0f,1.0f),Time,EaseType.Linear);
	}

	void ShowReceiveItemData(){//m_ReceiveItemID 物品ID
		HideAllReward();
		m_MoveLabel.gameObject.SetActive(false);

		// One item uses slot 1, two use slots 3 and 4, and three use slots 0 to 2; with more than
		// three items no slot is filled.
		if (m_ReceiveItemID.Count==0){
			m_FailText.gameObject.SetActive(true);
		}else if (m_ReceiveItemID.Count==1){
			SetReward(1,0);
		}else if (m_ReceiveItemID.Count==2){
			SetReward(3,0);
			SetReward(4,1);
		}else if (m_ReceiveItemID.Count==3){
			SetReward(0,0);
			SetReward(1,1);
			SetReward(2,2);
		}
	}
	void SetLineActive(int Index,bool Active){
		// The glow camera follows the last call, so HideAllLine leaves it off.
		CSGlow11Camera.Instance.SetEanble(Active);
		m_Line[Index].SetActive(Active);
	}
	void HideAllLine(){
		// Walks s_Column entries, so m_Line needs at least that many.
		for (int i=0;i<s_Column;i++){
			SetLineActive(i,false);
		}
	}
	void SetPopupItem(){
		ArrayList Slots = CSSlotDataManager.Instance.GetDataByType(CSSlot.CSSlotType.Gold);
		int iHeight = 50;
		int iIndex = 0;		
		foreach (CSSlot slot in Slots){
			GameObject MenuItem = Instantiate(m_PopupItem) as GameObject;
			MenuItem.transform.parent=m_PopupAttach.transform;
			MenuItem.transform.localScale=Vector3.one;
			// Entries stack upward 50 units apart from y=20, so the third sits at 120; the
			// background is 50 units tall per entry.
			MenuItem.transform.localPosition=new Vector3(0,iIndex*iHeight+20,0);
			CSSlotPopupItem Script=MenuItem.gameObject.GetComponent<CSSlotPopupItem>();
			Script.SetData(slot,ClickPopupMenuItem);
			// The first Gold slot is the default shown on the popup button.
			if (iIndex==0){
				//第一組
				m_CSSlotPopupScript_Popup.SetData(slot,ClickPopupButton);
			}
			iIndex++;
		}
		m_PopupMenuBG.height = Slots.Count*iHeight;
		m_PopupAttach.gameObject.SetActive(false);
	}
	void ClickPopupButton(CSSlot _Slot){
		// Ignored during a spin; otherwise it toggles the list and clears the last result display.
		if (m_IsInSlot) {return;}
		m_PopupAttach.gameObject.SetActive(!m_PopupAttach.activeSelf);
		StartInit();
	}
	void ClickPopupMenuItem(CSSlot _Slot){
		m_PopupAttach.gameObject.SetActive(false);
		// Changes the slot used by the next spin and redraws random reel pictures from its
		// packages.
		m_SlotID=_Slot.m_ID;//注意，ID的形態不要再改了
		m_CSSlotPopupScript_Popup.SetData(_Slot,ClickPopupButton);
		ShowSlot();
	}
}
