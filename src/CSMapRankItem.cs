/*
 * Fills one ranking row with a picture by ID, a name and the rank followed by a period, so rank 3
 * shows "3.".
 */
using UnityEngine;

public class CSMapRankItem : MonoBehaviour
{
	public UILabel m_NameLabel;
	public UILabel m_RankLabel;
    public CSFacebookPic m_FacebookPic;

    public void SetData(string FBID , string Name , int Rank)
    {
        m_FacebookPic.SetPicture(FBID);
        m_NameLabel.text = Name;
        m_RankLabel.text = Rank.ToString() + ".";
    }
}
