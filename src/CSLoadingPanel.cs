/*
 * Provides a singleton for loading overlays. Awake registers the instance and hides the loading
 * panel, the mission loading panel and the background; each Show or Hide call toggles one of those
 * objects. Instance stays null until this component's Awake has run.
 */
using UnityEngine;

public class CSLoadingPanel : MonoBehaviour 
{
	public  UIPanel m_Panel;
	public  UILabel m_Label;
	public	UIPanel m_LoadingPanel;
	public	UILabel m_LoadingText;
	public	UIPanel m_MissionLoadingPanel;
	public  UISprite m_Background;
	private static CSLoadingPanel s_Instance;
	
	public static CSLoadingPanel  Instance
	{
		get
		{
			return s_Instance;
		}
	}


	
	// Use this for initialization
	void Awake () 
	{
		s_Instance = this;
		HideLoading();
		HideMissionLoading();
		SetBackgroundVisible(false);
		//被预设的Panel Alpha会沿续MIN-MAX某些值(之前动画播放后的)，而造成恢复时显示(可被对物件重新进行预读加载)
		m_Panel.alpha = 1;
	}
	public void SetLoadingText(string Text)
	{
		// Changes only the text; the loading panel keeps whatever visibility it had.
		m_LoadingText.text = Text;
	}
	
	public void ShowLoading()
	{
		m_LoadingPanel.gameObject.SetActive(true);
	}
	public void HideLoading()
	{
		m_LoadingPanel.gameObject.SetActive(false);
	}
	public void ShowMissionLoading(string Describe)
	{
		m_MissionLoadingPanel.gameObject.SetActive(true);
		m_Label.text = Describe;
	}
	public void HideMissionLoading()
	{
		m_MissionLoadingPanel.gameObject.SetActive(false);
	}

	
	public void SetBackgroundVisible(bool IsVisible)
	{
		m_Background.gameObject.SetActive(IsVisible);
	}
}
