/*
 * Shows one role's name picture, icon and stat bars on the character screen, following the role
 * CSHeroTable reports. It also slides a feed panel in and out. Awake hides the feed box, parks the
 * feed panel at x 1000, registers for socket messages and reads the player's role; Start then
 * points the table's first cell at that role. Each new cell calls ShowRoleData, and
 * SetSelectCharacter saves whichever role was shown last.
 */
using UnityEngine;
using System.Collections;

public class CSRolePanel : MonoBehaviour
{
	public UIPanel m_Panel;
	public CSHeroTable m_HeroTable;
	public UISprite m_NamePic;
	public CSRoleAttribute[] m_RoleAttribute;

	private CSRoleAttribute m_NowGrowAttribute;
	private CSRole m_Role;

	public UISprite m_FeedBox;
	public CSItemFeedPanel m_FeedPanelScript;
	public UIPanel m_FeedMovePanel;
	private float m_MoveTime = 0.3f;

	private void Awake()
	{
		m_FeedBox.gameObject.SetActive(false);
		m_FeedMovePanel.transform.localPosition = new Vector3(1000, m_FeedMovePanel.transform.localPosition.y, 0);
		m_FeedPanelScript.gameObject.SetActive(true);

		CSSocketClientManager.Instance.AddMessageReceiver(this.gameObject);

		m_Role = CSPlayerData.Instance.GetRoleData();
	}

	private void Start()
	{
		CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);

		// This inverts the table's seq - offset + 1: role index 1 with offset 2 gives seq 2.
		m_HeroTable.seq = m_Role.m_Index + m_HeroTable.offset - 1;
	}

	private void OnDestroy()
	{
		// Undoes the registration made in Awake.
		CSSocketClientManager.Instance.RemoveMessageReceiver(this.gameObject);
	}

	public void ShowRoleData(int Index)
	{
		// m_Role is replaced on each call, so from then on it holds the role last shown.
		m_Role = CSRoleManager.Instance.GetDataByIndex(Index);

		CSCommonFunctionScript.SetSprite(m_NamePic, "Name" + m_Role.m_PicName);

		CSMenuPanelManager.Instance.SetRoleIcon(m_Role);

		foreach (CSRoleAttribute _CSRoleAttribute in m_RoleAttribute)
		{
			_CSRoleAttribute.UpdataData(m_Role);
		}
	}

	private void ClickBattle()
	{
		CSFadeSystemScript.Instance.FadeIn(FadeInFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void FadeInFinish()
	{
		CSMenuPanelManager.Instance.SetAllButtonNoSelect();
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.GOGAME_MODULE);
   
    }

	public void SetSelectCharacter()
	{
        Hashtable _Parameters = new Hashtable();
		// Returns early when the role is already selected, so no repeat message is sent.
		if (CSPlayerData.Instance.Role == m_Role.m_ID)
		{
			return;
		}

        CSPlayerData.Instance.Role = m_Role.m_ID;
        // The choice is stored locally either way, but the server hears of it only when connected.
        if (CSCoreObjectScript.Instance.IsConnectToServer)
        {
            _Parameters.Add("roleid", m_Role.m_ID);
            CSSocketClientManager.Instance.SendSocketToServer("selectRoleC2S", _Parameters);
        }
	}

	public void ShowFeedPanel()
	{
		ArrayList _AllBag = CSItemManager.Instance.GetAllDataByType(ITEM_TYPE.ACHIEVEMENT);
		// Feeding uses the first achievement item in the list.
		CSItem _Item = _AllBag[0] as CSItem;
		m_FeedPanelScript.Show(m_Role, _Item);

		// Slides in to x 0 over m_MoveTime seconds.
		CSCommonFunctionScript.LocalMoveTo(m_FeedMovePanel.transform, new Vector3(0, m_FeedMovePanel.transform.localPosition.y, 0), m_MoveTime, Holoville.HOTween.EaseType.Linear);

		m_FeedBox.gameObject.SetActive(true);
	}

	public void CloseFeedPanel()
	{
		// The box is hidden only when the slide-out ends, through CloseFeedPanelOK.
		CSCommonFunctionScript.LocalMoveTo(m_FeedMovePanel.transform, new Vector3(1000, m_FeedMovePanel.transform.localPosition.y, 0), m_MoveTime, Holoville.HOTween.EaseType.Linear, CloseFeedPanelOK);
	}

	private void CloseFeedPanelOK()
	{
		m_FeedBox.gameObject.SetActive(false);
	}
}
