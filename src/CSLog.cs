/*
 * Singleton logger that writes each message to an on-screen label and, when m_IsShowLog is set, to
 * the Unity console. Start shows the label only if m_IsShowScreenLog is set.
 */
using UnityEngine;

public class CSLog : MonoBehaviour
{
	private static CSLog s_Instance;
	public bool m_IsShowScreenLog = false;
	public bool m_IsShowLog = true;
	public UILabel m_LogLabel;
	
	void Awake(){
		s_Instance = this;
	}
	
	void Start () {
		m_LogLabel.enabled = m_IsShowScreenLog;
	}
	
	public static CSLog Instance {
        get { return s_Instance; }
    }
	
	public void ShowLog(string Text)
	{
		if( m_IsShowLog ){
			Debug.Log( Text );
		}
		m_LogLabel.text = Text;
	}
}
