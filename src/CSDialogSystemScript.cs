/*
 * Fills and shows a dialog panel: the whole panel is switched on, the title and body labels are
 * set, and the yes and no buttons are placed or hidden to match the chosen layout.
 */
using UnityEngine;

public class CSDialogSystemScript : MonoBehaviour {

	public UILabel m_DialogInfo;
	public UILabel m_DialogTitle;
	public GameObject m_YesButton;
	public GameObject m_NoButton;

	public enum YESNOBUTTON 
	{
		YES_BUTTON = 0,
		NO_BUTTON = 1,
		YESNO_BUTTON = 2,
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ShowDialog( string title , string info , YESNOBUTTON type )
	{
     
		// This runs first so that a button hidden by an earlier call is switched back on before
		// this call decides which button to hide.
		gameObject.SetActiveRecursively( true );
		m_DialogInfo.text = info;
		m_DialogTitle.text = title;
		if( type == YESNOBUTTON.YESNO_BUTTON )
		{
			m_YesButton.transform.localPosition = new Vector3( -60 , -165 , 0 );
			m_NoButton.transform.localPosition = new Vector3( 60 , -165 , 0 );
		}
		else if( type == YESNOBUTTON.YES_BUTTON )
		{
			m_YesButton.transform.localPosition = new Vector3( 0 , -165 , 0 );
			m_NoButton.SetActiveRecursively( false );
		}
		else if( type == YESNOBUTTON.NO_BUTTON )
		{
			m_NoButton.transform.localPosition = new Vector3( 0 , -165 , 0 );
			m_YesButton.SetActiveRecursively( false );
		}
	}

}
