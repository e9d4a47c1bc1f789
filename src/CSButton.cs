/*
 * Turns an NGUI widget into a button that forwards clicks by message to a target object. It shows
 * enabled, disabled and pressed looks. SetIsCanClick switches the sprites and label colour, and
 * while m_IsCanClick is false both click and press handling are ignored.
 */
using UnityEngine;

public class CSButton : MonoBehaviour {

	public GameObject m_Target;
	public string m_FunctionName;
	public string m_ValueFunctionName;

	public UISprite m_CanClick;
	public UISprite m_CanNotClickPic;
	public UILabel m_Lebel;
	/// <summary>
	/// Swaps which of the two global colours marks the enabled and disabled states.
	/// </summary>
	public bool m_IsColorReverse = false;
	public UISprite m_OverPic;

	//按鈕類型 (元素圈中的第N個)
	public int m_Type; 

	public UILocalize m_Localize;
	public bool m_IsCanClick = true;

	void Awake() {
		if(m_OverPic != null)
		{
			m_OverPic.transform.gameObject.SetActive (false);
		}
	}

	void OnClick()
	{
		if (m_IsCanClick == false)
			return;

		if (m_Target != null) 
		{
			// Two messages go out: the button's GameObject to m_FunctionName and m_Type to
			// m_ValueFunctionName. DontRequireReceiver lets the target implement either, both or
			// neither.
			m_Target.SendMessage(m_FunctionName,this.gameObject,SendMessageOptions.DontRequireReceiver);
			m_Target.SendMessage(m_ValueFunctionName,m_Type,SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SetLabaelKey(string Key)
	{
		if (m_Localize != null)
		{
			m_Localize.key = Key;
			// Disabling and then enabling makes the component run its enable logic again, so the
			// new key is applied.
			m_Localize.enabled = false;
			m_Localize.enabled = true;
		}
	}

	public void SetIsCanClick(bool IsCanClick)
	{
		m_IsCanClick = IsCanClick;

		if (m_OverPic != null) {
			m_OverPic.transform.gameObject.SetActive(false);
		}


		if (m_IsCanClick == true) 
		{
			if ( m_CanClick != null)
				m_CanClick.transform.gameObject.SetActive(true);

			if ( m_CanNotClickPic != null)
				m_CanNotClickPic.transform.gameObject.SetActive(false); 

			if (m_Lebel != null) 
			{
				if(m_IsColorReverse == true)
					m_Lebel.color = CSGlobal.ButtonColor_None;
				else
					m_Lebel.color = CSGlobal.ButtonColor_Select;
			}
		}
		else 
		{
			if ( m_CanClick != null)
				m_CanClick.transform.gameObject.SetActive(false);
			
			if ( m_CanNotClickPic != null)
				m_CanNotClickPic.transform.gameObject.SetActive(true);

			if (m_Lebel != null) 
			{
				if(m_IsColorReverse == true)
					m_Lebel.color = CSGlobal.ButtonColor_Select;
				else
					m_Lebel.color = CSGlobal.ButtonColor_None;
			}


		}


	}


	void OnPress(bool IsPress)
	{
		if(m_IsCanClick == false)
			return;
		
		if (m_OverPic != null) {
			m_OverPic.transform.gameObject.SetActive (IsPress);
			if ( m_CanClick != null)
				m_CanClick.transform.gameObject.SetActive (!IsPress);
		}
		else
		{
			if(m_CanClick != null)
			{
				if(IsPress)
					m_CanClick.transform.localScale = new Vector3(1,-1,1);
				else
					m_CanClick.transform.localScale = new Vector3(1,1,1);
			}
		}
	
	}
		
		
}
