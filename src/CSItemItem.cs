/*
 * Fills one item card in the item list and handles its two clicks. The use button opens the owning
 * panel's feed panel for this item. The add button fades out and switches to the store module. The
 * card shows its store-add variant or its plain-count variant depending on whether the store sells
 * the item.
 */
using UnityEngine;

public class CSItemItem : MonoBehaviour
{
	public UILabel m_NameLabel;
	public UILabel m_NumLabel;
	public UILabel m_DescribeLabel;
	public GameObject m_Button;
	public UISprite m_IconPic;
	public GameObject m_InfoAdd;
	public UILabel m_InfoAddNum;
	public GameObject m_InfoNoAdd;
	public UILabel m_InfoNoAddNum;

	private CSItemPanelManager m_ItemPanelManager;

	public CSItem m_Item;

	public CSItemPic m_Pic;

	public void SetData(CSItemPanelManager ItemPanelManager, CSItem Item, bool IsShowButton)
	{
		m_ItemPanelManager = ItemPanelManager;
		m_Item = Item;

		m_NameLabel.text = m_Item.m_Name;
		// Both variants get the same count, so whichever one is active shows it.
		m_InfoAddNum.text = m_Item.m_NowUserAmount.ToString();
		m_InfoNoAddNum.text = m_Item.m_NowUserAmount.ToString();
		m_DescribeLabel.text = m_Item.m_Describe;
		m_Pic.SetSprite(m_Item.m_PicName);
		CSCommonFunctionScript.SetSprite(m_IconPic, m_Item.m_Icon);

		m_Button.gameObject.SetActive(IsShowButton);

		bool isInStore = CSStoreDataManager.Instance.CheckItemIsInStore(m_Item.m_ID);
		if(isInStore == true)
		{
			m_InfoAdd.gameObject.SetActive(true);
			m_InfoNoAdd.gameObject.SetActive(false);
		}
		else
		{
			m_InfoAdd.gameObject.SetActive(false);
			m_InfoNoAdd.gameObject.SetActive(true);
		}
	}

	private void ClickButton_Used()
	{
		m_ItemPanelManager.ShowFeedPanel(m_Item);
	}

	private void ClickAdd()
	{
		CSFadeSystemScript.Instance.FadeIn(FadeInFinish, CSCoreObjectScript.s_FadeTime);
	}

	private void FadeInFinish()
	{
		// Other item types leave s_StoreType as it was; the item ID is stored either way before
		// the module change.
		if(m_Item.m_Type == ITEM_TYPE.ITEM)
		{
			CSStoreModuleScript.s_StoreType = CSStoreType.Item;
		}
		else if(m_Item.m_Type == ITEM_TYPE.ACHIEVEMENT)
		{
			CSStoreModuleScript.s_StoreType = CSStoreType.Capsule;
		}
		else if(m_Item.m_Type == ITEM_TYPE.WEAPON_STUFF)
		{
			CSStoreModuleScript.s_StoreType = CSStoreType.Repair;
		}

		CSStoreModuleScript.s_SelectItemID = m_Item.m_ID;
		CSModuleControlScript.Instance.ChangeModule((int)CSGlobalEnum.MODULE_TYPE.STORE_MODULE);
	}
}
