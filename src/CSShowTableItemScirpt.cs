/*
 * Fills one table tile with an item picture, an "x N" amount label and a currency picture chosen
 * by tile type.
 */
using UnityEngine;

public class CSShowTableItemScirpt : MonoBehaviour 
{
    public CSItemPic m_CoinSprite;
    public CSItemPic m_Sprite;
    public UILabel m_Value;

    public void SetData(string Name, int Value, CSShowTableItemType Type)
    {
        m_Sprite.SetSprite(Name);
        m_Value.text = "x " + Value.ToString();
        if(Type == CSShowTableItemType.ShowTableItem_G)
        {
            m_CoinSprite.SetSprite("UI04001");
        }
        else if(Type == CSShowTableItemType.ShowTableItem_S)
        {
            m_CoinSprite.SetSprite("UI04002");
        }
        else
        {
            // Every type other than G and S passes string.Empty here.
            m_CoinSprite.SetSprite(string.Empty);
        }
    }
}

/// <summary>
/// Declaration order gives S the value 0, G 1 and F 2.
/// </summary>
public enum CSShowTableItemType
{
	ShowTableItem_S,
	ShowTableItem_G,
	ShowTableItem_F,
}
