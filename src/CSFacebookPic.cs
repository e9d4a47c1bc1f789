/*
 * Shows a Facebook profile picture. The object hides on start and reappears only once a non-null
 * texture arrives from the asynchronous fetch.
 */
using UnityEngine;

public class CSFacebookPic : MonoBehaviour {
	
	public UITexture m_Pic;


	// Use this for initialization
	void Start () {
		this.gameObject.SetActive(false);
	}
	
	public void SetPicture(string UserID)
	{
        if ( UserID != null )
        {
			Facebook.instance.fetchProfileImageForUserId(UserID,LoadFinish);
        }
	}

	public void LoadFinish(Texture2D _Texture)
	{
		if (_Texture != null) {
			m_Pic.mainTexture = _Texture;
			if(this)
				this.gameObject.SetActive(true);
		}
	}
}
