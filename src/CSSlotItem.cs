/*
 * Shows one reel cell with a plain picture and an effect picture. The first SetPic loads the plain
 * picture and then the effect picture; only when both finish does it apply the latest stored name
 * and show the plain one. Later calls set both sprites directly. PlayAnimation and StopAnimation
 * swap which picture is visible and start or stop the soft effect.
 */
using UnityEngine;

public class CSSlotItem : MonoBehaviour 
{
    public CSItemPic m_ItemPic;
    public CSItemPic m_EffectItemPic;
    public CSSoftEffect m_SoftEffect;

    private bool m_IsLoadFinish = false;
    private string m_PicName;

    void LoadItemPicFinish()
    {
        m_EffectItemPic.NewPic(LoadEffectItemPicFinish);
    }

    void LoadEffectItemPicFinish()
    {
        m_IsLoadFinish = true;
        SetPic(m_PicName);
        StopAnimation();
    }

    public void SetPic(string PicName)
    {
        if(!m_IsLoadFinish)
        {
            m_PicName = PicName;
            m_ItemPic.NewPic(LoadItemPicFinish);
        }
        else
        {
            m_ItemPic.SetSprite(PicName);
            m_EffectItemPic.SetSprite(PicName);
        }
    }

    public void PlayAnimation()
    {
        m_ItemPic.gameObject.SetActive(false);
        m_EffectItemPic.gameObject.SetActive(true);
        m_SoftEffect.SoftStart();
    }

    public void StopAnimation()
    {
        m_ItemPic.gameObject.SetActive(true);
        m_EffectItemPic.gameObject.SetActive(false);
        m_SoftEffect.SoftStop();
    }
}
