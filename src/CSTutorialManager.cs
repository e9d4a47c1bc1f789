/*
 * Singleton that starts, tracks and records tutorials. ShowTutorial skips finished types, loads
 * the base tutorial panel and then that type's stage prefab, and hands the stage's steps to
 * CSTutorialScript. DoTutorial, Click and the other forwarders reach that script only while one is
 * loaded. When the script runs out of steps it calls TutorialEnd, which destroys both panels and
 * sets the type's bit in the finished mask. If the bit was new, it also saves the mask and reports
 * start and end times.
 */
using UnityEngine;
using System.Collections;

public class CSTutorialManager : MonoBehaviour 
{
	protected static CSTutorialManager s_Instance;
	public static CSTutorialManager Instance
	{
		get { return s_Instance; }
	}
	
	private GameObject		m_Panel;
	private GameObject		m_StagePanel;
	private CSTutorialScript m_TutorialScript;
	private bool             m_IsInTutorial = false;

	public string[] 	  m_TutorialName;
	public TutorialType	  m_Type;

	/// <summary>
	/// Bit mask of finished tutorial types, set from outside through SetFinishValue; a negative
	/// value makes CheckIsFinish report none finished.
	/// </summary>
	private int m_FinishValue;
	
	private long m_TimeStart;
	private long m_TimeEnd;

	void Awake ()
	{
		// Set in Awake and cleared in OnDestroy, so Instance is null outside that span.
		s_Instance = this;
	}

	void Start () 
	{
		CSSocketClientManager.Instance.AddMessageReceiver (gameObject);
	}
	
	void OnDestroy ()
	{
		CSSocketClientManager.Instance.RemoveMessageReceiver (gameObject);
		s_Instance = null;
	}

	public void ShowTutorial(TutorialType Type)
	{
		if (!CSCoreObjectScript.Instance.ShowTutorial) {
			return ;
		}

		if (CheckIsFinish ((int)Type)) {
			return ;
		}

		m_Type = Type;
		m_IsInTutorial = true;
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync ("TutorialPanel_Base"
		                                          , "UIPanels", true, LoadingCallBack
		                                          , CSCoreObjectScript.Instance.UIRoot);
	}

	void LoadingCallBack(GameObject _Panel)
	{
		
		m_Panel = _Panel;
		m_TutorialScript = m_Panel.gameObject.GetComponentInChildren<CSTutorialScript>();

		// The stage prefab loads only after the base panel exists, because LoadingStageCallBack
		// needs m_TutorialScript from it.
		string Path = m_TutorialName [(int)m_Type - 2];
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync (Path
		                                                  , "UIPanels", true, LoadingStageCallBack
		                                                  , CSCoreObjectScript.Instance.UIRoot);
	}
	void LoadingStageCallBack(GameObject _Panel)
	{
		// Start and end times both come from the player's LoginDate; the reported duration is end
		// minus start.
		m_TimeStart = CSPlayerData.Instance.LoginDate;

		m_StagePanel = _Panel;
		CSTutorialStage TutorialStage = m_StagePanel.gameObject.GetComponentInChildren<CSTutorialStage>();
		m_TutorialScript.SetStartStage (0, TutorialStage.m_AllTutorial);

		DoTutorial ();
	}
	
	public void SetFinishValue(int FinishValue)
	{
		m_FinishValue = FinishValue;
	}
	public void TutorialEnd()
	{
		m_TimeEnd = CSPlayerData.Instance.LoginDate;
		if (m_Panel != null) {
			Destroy (m_Panel);
			m_Panel = null;
		}
		m_TutorialScript = null;
		
		if (m_StagePanel != null) {
			Destroy (m_StagePanel);
			m_StagePanel = null;
		}
		m_IsInTutorial = false;

		// Shift binds after subtraction, so this is 1 << (type - 1): Store (5) gives 16, and a
		// mask of 4 becomes 20. A type already in the mask returns here without saving or
		// reporting.
		int TempValue = (1 << (int)m_Type - 1);
		int NowValue = m_FinishValue | TempValue;
		if (m_FinishValue == NowValue) {
			return ;
		}
		
		m_FinishValue = NowValue;
		SaveTutorial (m_FinishValue);
		
		
		CSElnerelAPI.Instance.tutorial_record(CSPlayerData.Instance.GetLoginID(), 
		                                        m_TimeStart.ToString(), m_TimeEnd.ToString(), 
		                                        (m_TimeEnd - m_TimeStart).ToString());
	}

	public bool CheckIsFinish(int Type)
	{
		if (m_FinishValue < 0) {
			return false;
		}
		
		// With a mask of 20, type 3 tests bit value 4 and is finished; type 2 tests 2 and is not.
		int TempValue = (1 << (Type - 1));
		int NowValue = m_FinishValue & TempValue;
		if (NowValue > 0){
			return true;
		}
		
		return false;
	}
	
	public void DoTutorial(System.Action ClickCallback = null)
	{
		// With no tutorial loaded these forwarders do nothing, so callers such as the store can
		// call them at any time.
		if (m_TutorialScript != null) {
			m_TutorialScript.DoTutorial(ClickCallback);
		}
	}

	public void Click()
	{
		if (m_TutorialScript != null) {
			m_TutorialScript.Click();
		}
	}

	public void SaveTutorial(int FinishValue)
	{
		CSLog.Instance.ShowLog ("SaveTutorial " + FinishValue.ToString());
		Hashtable parameter = new Hashtable ();
		// Offline, the mask is saved in player data and a result-0 reply is fed through OnReceive,
		// following the online reply's path.
		if (CSCoreObjectScript.Instance.IsConnectToServer) {
			parameter.Add ("step", FinishValue);
			CSSocketClientManager.Instance.SendSocketToServer ("setTutorialSetpC2S", parameter);
		} else {
			parameter.Add ("result", 0);

			CSPlayerData.Instance.SaveTutorial(FinishValue);
			CSSocketClientManager.Instance.OnReceive ("setTutorialSetpS2C", parameter);
		}
	}

	void setTutorialSetpS2C(Hashtable parameter)
	{
		int result = int.Parse (parameter ["result"].ToString ());
		if (result == 0) {
		}
	}
	
	public bool IsInTutorial()
	{
		return m_IsInTutorial;
	}
	
	public void SetChangeModuleCallback(System.Action Callback)
	{
		if (m_TutorialScript != null) {
			m_TutorialScript.SetChangeModuleCallback(Callback);
		}
	}

	public bool IsCanClick()
	{
		return m_TutorialScript.IsCanClick ();
	}
}

/// <summary>
/// Type n is bit n - 1 of the finished mask and m_TutorialName[n - 2].
/// </summary>
public enum TutorialType
{
	Battle = 2,
	DieSlot = 3,
	Weapon = 4,
	Store = 5,
}
