/*
 * Shows a dialogue line for the player's role. EnableText picks the text for the current language,
 * fades the panel in, slides the text into place, and pauses the game with the crosshair and touch
 * control hidden. disableText slides the text back out, and then DestroySelf undoes each of those
 * steps and destroys the panel, so the two calls are meant to be paired.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSGameTextPanelManager : MonoBehaviour
{
    
	public GameObject m_TextAll;
	public CSTexture m_pic;
    public UILabel m_TextLabel;
	public UILabel m_NameLabel;
	public UISprite m_BackgroundPic;
	public float m_BackgroundAlpha = 0.9f;
	
	protected static CSGameTextPanelManager s_Instance = null;

    /// <summary>
    /// Set in Awake only, so it stays null until a panel has been created.
    /// </summary>
    public static CSGameTextPanelManager Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        s_Instance = this;
    }
	
	/// <summary>
	/// The role's colour tints both the name label and the background.
	/// </summary>
	public void SetRolePic(string RoleID)
    {
		CSRole tempData = CSRoleManager.Instance.GetDataByID(RoleID);
		m_NameLabel.text = tempData.m_Name + ":";
		m_NameLabel.color = tempData.m_Color;
		m_BackgroundPic.color = tempData.m_Color;
		m_pic.SetTexture(tempData.m_PicName, "Texture");
	}

    /// <summary>
    /// Language 0, 1 and 2 select the Taiwan, English and China text; any other language, or an ID
    /// with no data, shows the placeholder data_NULL.
    /// </summary>
    public void EnableText(string _TextID)
    {
        string tempTextString = null;

        int tempLanguage = CSPlayerData.Instance.GetLanguage();
        if (tempLanguage == 0)
        {
            CSTextData tempData = CSTextDataManager.Instance.GetDataByID(_TextID.ToString());
            if(tempData != null)
            {
                tempTextString = tempData.m_TextContent_Taiwan;
            }
        }
        else if (tempLanguage == 1)
        {
            CSTextData tempData = CSTextDataManager.Instance.GetDataByID(_TextID.ToString());
            if(tempData != null)
            {
                tempTextString = tempData.m_TextContent_English;
            }
        }
        else if (tempLanguage == 2)
        {
            CSTextData tempData = CSTextDataManager.Instance.GetDataByID(_TextID.ToString());
            if(tempData != null)
            {
                tempTextString = tempData.m_TextContent_China;
            }
        }

        if (tempTextString != null)
        {
            m_TextLabel.text = tempTextString;
        }
        else
        {
            m_TextLabel.text = "data_NULL";
        }
        
        SetRolePic(CSPlayerData.Instance.Role);
        
        UIPanel panel = base.GetComponent<UIPanel>();
        UIAnchor textAnchor = m_TextAll.GetComponent<UIAnchor>();

        // Both sequences run independent of time scale, so they still play while the game is
        // paused, and Loops(1) plays them once without a yoyo return.
        Sequence tempSeq = new Sequence(new SequenceParms()
                                      .Loops(1, LoopType.Yoyo)
                                      .UpdateType(UpdateType.TimeScaleIndependentUpdate));

        // The panel fades in first, then the text anchor slides to offset (0,0).
        tempSeq.Append(HOTween.To(panel, 1.0f, new TweenParms().Prop("alpha", 1)));
        tempSeq.Append(HOTween.To(textAnchor, 1.0f, new TweenParms().Prop("relativeOffset", new Vector2(0.0f, 0.0f))));
        tempSeq.Play();

        CSGameManager.Instance.EnableCrossHair(false);
        CSGameManager.Instance.GetUI().m_EasyTouch.gameObject.SetActive(false);
        CSGameManager.s_IsPause = true;
    }

    public void disableText()
    {
        UIAnchor textAnchor = m_TextAll.GetComponent<UIAnchor>();

        Sequence tempSeq = new Sequence(new SequenceParms()
                                      .Loops(1, LoopType.Yoyo)
                                      .UpdateType(UpdateType.TimeScaleIndependentUpdate));
        // Slides the text down to offset (0,-0.6); only when that slide ends does DestroySelf
        // unpause the game.
        tempSeq.Append(HOTween.To(textAnchor,
                                  1f,
                                  new TweenParms()
                                      .Prop("relativeOffset", new Vector2(0.0f, -0.6f))
                                      .OnComplete(DestroySelf)));

        tempSeq.Play();
    }

    private void DestroySelf()
    {
        CSGameManager.Instance.EnableCrossHair(true);
        CSGameManager.Instance.GetUI().m_EasyTouch.gameObject.SetActive(true);
        CSGameManager.s_IsPause = false;
        // Resets the manager's text flag before the panel is destroyed.
        CSGameManager.Instance.m_IsEnableText = false;
        GameObject.Destroy(gameObject);
    }
}
