/*
 * Fills one store entry from a CSStore record and the owning CSStoreScript. SetData writes the
 * name, amount and both prices, sets the optional N and B overlay pictures and the selection
 * highlight, then enables each buy button by comparing the player's balance to its price.
 * ClickGold and ClickSilver pass the record back to the owning store script's BuyItem with the
 * matching cost type. After a purchase changes the balance, the store script calls ShowBuyButton
 * again on every entry.
 */
using UnityEngine;

public class CSStoreItem : MonoBehaviour
{
	private CSStoreScript m_StoreScript;
	public UILabel m_NameLabel;
	public UILabel m_AmountLabel;
	public CSItemPic m_ItemPic_S;
	public CSItemPic m_ItemPic_N;
	public CSItemPic m_ItemPic_B;
	public UISprite m_IconPic;
	
	public UILabel m_CostLabel_G;
	public UILabel m_CostLabel_S;
	public CSButton m_Button_G;
	public CSButton m_Button_S;
	
	public UISprite m_SelectBG;
	
	private CSStore   m_StoreData;
	
	public void SetData(CSStoreScript StoreScript, CSStore StoreData, string SelectItemID = "")
	{
		m_StoreScript = StoreScript;
		m_StoreData = StoreData;

		m_NameLabel.text = m_StoreData.m_Item.m_Name;
		m_AmountLabel.text = m_StoreData.m_Amount.ToString ();
		m_CostLabel_G.text = m_StoreData.m_Cost_G.ToString();
		m_CostLabel_S.text = m_StoreData.m_Cost_S.ToString();

		m_ItemPic_S.SetSprite(m_StoreData.m_Item.m_PicName);
		
		// An overlay picture appears only when the record names one; an empty name switches its
		// object off.
		if (m_StoreData.m_PicName_N != string.Empty) {
			m_ItemPic_N.gameObject.SetActive(true);
			m_ItemPic_N.SetSprite(m_StoreData.m_PicName_N);
		} else {
			m_ItemPic_N.gameObject.SetActive(false);
		}

		if (m_StoreData.m_PicName_B != string.Empty) {
			m_ItemPic_B.gameObject.SetActive(true);
			m_ItemPic_B.SetSprite(m_StoreData.m_PicName_B);
		} else {
			m_ItemPic_B.gameObject.SetActive(false);
		}

		// The highlight is on only when a selection was requested and this record's item ID equals
		// it; an empty selection turns it off.
		if (SelectItemID == string.Empty) {
			m_SelectBG.gameObject.SetActive(false);
		} else if (StoreData.m_Item.m_ID == SelectItemID) {
			m_SelectBG.gameObject.SetActive(true);
		} else {
			m_SelectBG.gameObject.SetActive(false);
		}

		CSCommonFunctionScript.SetSprite (m_IconPic, m_StoreData.m_Item.m_Icon);

		ShowBuyButton ();
	}
	public void ShowBuyButton()
	{
		// A button is clickable when the balance is at least the price: with Coin 50, a Cost_G of
		// 50 enables it and 51 disables it. Gold checks Coin and silver checks Ticket.
		if (CSPlayerData.Instance.Coin < m_StoreData.m_Cost_G) {
			m_Button_G.SetIsCanClick(false);
		} else {
			m_Button_G.SetIsCanClick(true);
		}
		
		if (CSPlayerData.Instance.Ticket < m_StoreData.m_Cost_S) {
			m_Button_S.SetIsCanClick(false);
		} else {
			m_Button_S.SetIsCanClick(true);
		}
		
	}
	public void ClickGold()
	{
		m_StoreScript.BuyItem (m_StoreData, CSStoreCostType.Glod);
	}
	public void ClickSilver()
	{
		m_StoreScript.BuyItem (m_StoreData, CSStoreCostType.Silver);
	}
}
