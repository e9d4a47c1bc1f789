/*
 * Drives one reel of four items spaced 120 units apart. ShowAsync builds them one per frame and
 * reports to CSSlotScript.InitFinish, and Update moves them according to the reel's state.
 * StartPlay sets a random speed and enters Play. CSSlotScript later switches the reel to WaitStop,
 * where it slows, snaps to rest, stops the next reel and reports to StopScroll.
 */
using UnityEngine;
using System.Collections;

public class CSSlotScroll : MonoBehaviour {
	public CSSlotScript m_SlotScript;
	public GameObject m_ItemPrefab;
	public int m_Index=0;
	public float m_StopWaitTime=1.0f;
	ArrayList m_ItemList=new ArrayList();
	ArrayList m_ItemScriptList=new ArrayList();

	ArrayList m_ItemPackageArray;
	float m_WaitTime=0;
	public enum CSState{WiatStart,Play,WaitStop,Stop}
	CSState m_State=CSState.WiatStart;

	static int s_Count=4;
	static int s_Size=120;	
	static int s_MaxSize=s_Size*(s_Count-2);//最大值，當超過這個值，表示轉到最上面一列，因為有一列隱藏列存在的問題
	GameObject m_StopItemObgect;
	float m_MoveSpeed;
	void Start () {
		StartCoroutine(ShowAsync());
	}

	/// <summary>
	/// Relies on SetRandPic having stored the package list first. The first item built becomes the
	/// stop item, whose position decides when the reel stops.
	/// </summary>
	IEnumerator ShowAsync() {
		for (int i = 1; i <= s_Count; i++) {
			GameObject Item=Instantiate(m_ItemPrefab) as GameObject;
			Item.transform.parent=transform;
			Item.transform.localScale=Vector3.one;
			Item.transform.localPosition=new Vector3(0,(i-2)*s_Size,0);
			Item.name+=i.ToString();
			m_ItemList.Add(Item);

			CSSlotItem SlotItemScript=Item.gameObject.GetComponentInChildren<CSSlotItem>();
			m_ItemScriptList.Add(SlotItemScript);

			int RandIndex=Random.Range(0,m_ItemPackageArray.Count);
			CSItemPackage ItemPackage=m_ItemPackageArray[RandIndex] as CSItemPackage;
			SlotItemScript.SetPic(ItemPackage.m_Item.m_PicName);

			if (i==1){
				m_StopItemObgect=Item;
			}
			yield return null;
		}
		m_SlotScript.InitFinish();
		yield return null;
	}
	void ResetPos(){
		for (int i=0;i<m_ItemList.Count;i++){
			GameObject Item=m_ItemList[i] as GameObject;
			// Rest positions are -120, 0, 120 and 240, the same layout ShowAsync builds.
			Item.transform.localPosition=new Vector3(0,(i-1)*s_Size,0);
		}
	}
	

	public void StopAnimation(){
		foreach (CSSlotItem item in m_ItemScriptList){
			item.StopAnimation();
		}
	}
	public void ShowAnimation(ArrayList _LinePosData){
		for (int i=0;i<_LinePosData.Count;i++){
			int iPos=int.Parse(_LinePosData[i].ToString());
			if (iPos==0){continue;}
			CSSlotItem item=m_ItemScriptList[i] as CSSlotItem;
			item.PlayAnimation();
		}
	}

	public void SetRandPic(ArrayList _ItemPackageArray){
		m_ItemPackageArray=_ItemPackageArray;
		foreach (CSSlotItem item in m_ItemScriptList){
			int RandIndex=Random.Range(0,_ItemPackageArray.Count);
			CSItemPackage PackageData = _ItemPackageArray[RandIndex] as CSItemPackage;
			item.SetPic(PackageData.m_Item.m_PicName);
		}
	}
	public void ShowResultPic(ArrayList _ResultData){
		for (int i=0;i<CSSlotScript.s_Row;i++){
			// Only the first s_Row items take result pictures.
			string ItemID=_ResultData[i] as string;
			CSItem Data=CSItemManager.Instance.GetDataByID(ItemID);
			CSSlotItem item=m_ItemScriptList[i] as CSSlotItem;
			item.SetPic(Data.m_PicName);
		}
	}

	public void StartPlay(){
		m_WaitTime=m_StopWaitTime;
		// Speed ranges from 0.5 to 1.5 times the shared base speed, so reels run at different
		// rates.
		m_MoveSpeed=m_SlotScript.m_MoveSpeed*(1+Random.Range(-0.5f,0.5f));
		ChangeState(CSState.Play);
	}



	public void Update () {
		switch (m_State){
		case CSState.WiatStart:
			DoState_WiatStart();
			break;
		case CSState.Play:
			DoState_Play();
			break;
		case CSState.WaitStop:
			DoState_WaitStop();
			break;
		case CSState.Stop:
			DoState_Stop();
			break;
		}
	}
	public CSState GetState(){
		return m_State;
	}
	bool m_RunOnce;
	public void ChangeState(CSState _State){
		m_State=_State;
		if (m_State==CSState.WaitStop){
			// Set on each WaitStop and cleared once the stop item passes above s_MaxSize.
			m_RunOnce=true;
		}
	}
	void DoState_WiatStart(){
	}
	void DoState_Play(){
		Move(m_MoveSpeed);
	}
	void DoState_WaitStop(){
		// The reel runs at full speed for m_StopWaitTime, then until the stop item wraps above
		// 240, then slows. The slowed speed is (y+140)/240 times the speed minus m_WaitMoveSpeed,
		// so with 50 and 10 it is 40 at y=100 and 10 at y=-100.
		m_WaitTime-=Time.deltaTime;
		if (m_WaitTime>0){	
			Move(m_MoveSpeed);
			return;
		}

		if (m_StopItemObgect.transform.localPosition.y>s_MaxSize){
			m_RunOnce=false;
		}
		if (m_RunOnce){
			Move(m_MoveSpeed);
			return;
		}
		
		float MoveSpeed=
			((m_StopItemObgect.transform.localPosition.y+s_Size+20)/s_MaxSize)
				*(m_MoveSpeed-m_SlotScript.m_WaitMoveSpeed);
		Move(MoveSpeed);

		// Below -120 the reel stops, snaps to rest and hands off to the next reel.
		if (m_StopItemObgect.transform.localPosition.y<-s_Size){
			ChangeState(CSState.Stop);
			ResetPos();
			m_SlotScript.SetSlotScrollStop(m_Index+1);
			m_SlotScript.StopScroll();
		}
	}
	void DoState_Stop(){
	}
	void Move(float MoveSpeed){
		foreach (GameObject Item in m_ItemList){
			// Speed is a distance per frame, not per second.
			Item.transform.localPosition+=new Vector3(0,-MoveSpeed,0);
			// Items below -180 wrap to the top with their spacing kept: y=-190 becomes 240+50=290,
			// a shift of 480, which is four item heights.
			if (Item.transform.localPosition.y<-s_Size*1.5){
				float PlusY=Item.transform.localPosition.y+s_Size*2;
				Item.transform.localPosition=new Vector3(0,s_MaxSize+PlusY,0);
			}
		}
	}
}
