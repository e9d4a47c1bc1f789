/*
 * Builds the item-choice panel and applies an item's effect when one is picked. Show clears the
 * old grid and restarts ShowAsync, which places one CSGameItem per ITEM-type entry, one per frame,
 * and binds each to this panel. A tapped CSGameItem calls UseItem or ShowStore here. UseItem maps
 * m_GrowType to a player effect, reports the use to the UI manager and, outside the tutorial,
 * records mission and tool-use progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSChooseItem : MonoBehaviour
{
    public CSGameUIManager m_GameUIManager;

    public UIScrollView m_ItemScrollView;
    public GameObject m_ItemPrefab;

    private ArrayList m_ItemArray = new ArrayList();

    private bool m_IsShow;

    public void Show()
    {
        m_IsShow = true;

        Clear();

        // Stops a grid build still running from an earlier Show, so it cannot keep adding clones
        // after Clear.
        StopAllCoroutines();
        StartCoroutine(ShowAsync());
    }

    IEnumerator ShowAsync()
    {
        ArrayList _AllData = CSItemManager.Instance.GetAllDataByType(ITEM_TYPE.ITEM);

        foreach (CSItem _Data in _AllData)
        {
            int i = m_ItemArray.Count;

            // The grid has four columns 140 units apart, so the sixth item (i = 5) lands at column
            // 1, row 1, at local position (140, -140, 0).
            int x = i % 4;
            int y = i / 4;

            GameObject _Clone = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            _Clone.transform.parent = m_ItemScrollView.transform;
            _Clone.transform.localScale = Vector3.one;
            _Clone.transform.localPosition = new Vector3(140 * x, -140 * y, 0);

            m_ItemArray.Add(_Clone);

            CSGameItem _Item = _Clone.gameObject.GetComponent<CSGameItem>();
            _Item.SetData(this, _Data);

            // The view is reset after every added clone and once more at the end, so its position
            // follows the grid as it grows.
            m_ItemScrollView.ResetPosition();
            yield return null;
        }

        m_ItemScrollView.ResetPosition();
        yield return null;
    }

    void Clear()
    {
        if(m_ItemArray != null)
        {
            foreach (GameObject _GameObject in m_ItemArray)
            {
                Destroy(_GameObject);
            }
            m_ItemArray.Clear();
        }
    }

    void Close()
    {
        // During the tutorial Close is ignored, and the panel stays open.
        if (CSTutorialManager.Instance.IsInTutorial())
            return;

        m_IsShow = false;
        m_GameUIManager.CloseChooseItemPanel();
    }

    public void UseItem(CSItem Item)
    {

        // Tutorial step, allowed only when the UI manager permits item use. It pauses the game,
        // calls SpawnZombie(4), advances the tutorial and moves on to the weapon-select step. The
        // item is still applied below.
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            if (m_GameUIManager.m_IsTutorialCanUseItem == false)
                return;

            CSGameManager.s_IsPause = true;

            CSGameManager.Instance.SpawnZombie(4);

            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial(null);

            m_GameUIManager.m_IsTutorialCanUseItem = false;
            m_GameUIManager.m_IsTutorialCanUseSelectWeapon = true;
            
            m_GameUIManager.m_EasyTouch.gameObject.SetActive(false);
        }


        // Grow types 1 and 2 heal by a percent of max health: m_Value 30 with MaxHealth 200 adds
        // 60 HP. Types 3 to 7 pass m_Value to shield, zombie-weakening, attack-damage or
        // attack-speed effects. Any other type applies nothing but is still reported below.
        if (Item.m_GrowType == 1 || Item.m_GrowType == 2)
        {
            vp_PlayerDamageHandler _PlayerDamageHandler = CSPlayerControllerScript.Instance.GetComponent<vp_PlayerDamageHandler>();
            float _Value = _PlayerDamageHandler.MaxHealth * Item.m_Value * 0.01f;
            CSPlayerControllerScript.Instance.AddPlayerHP(_Value);
        }
        else if (Item.m_GrowType == 3)
        {
            CSPlayerControllerScript.Instance.Shield(true, Item.m_Value);
        }
        else if (Item.m_GrowType == 4)
        {
            CSPlayerControllerScript.Instance.WeakenZombie(Item.m_Value, 0.5f, "SlowDown");
        }
        else if (Item.m_GrowType == 5)
        {
            CSPlayerControllerScript.Instance.WeakenZombie(Item.m_Value, 0.5f,"LowDownDamage");
        }
        else if (Item.m_GrowType == 6)
        {
            CSPlayerControllerScript.Instance.AdditionPlayerAttackDamage(true,Item.m_Value,5.0f);
        }
        else if (Item.m_GrowType == 7)
        {
            CSPlayerControllerScript.Instance.AdditionPlayerAttackSpeed(true, Item.m_Value,0.1f);
        }

        m_GameUIManager.UseItem(Item);

        // Tutorial uses stop here, so they count neither toward the first-use mission nor as tool
        // use.
        if(CSTutorialManager.Instance.IsInTutorial())
        {
            return;
        }

        CSMissionManager.Instance.UnLockMissionByMissionType(MISSION_TYPE.FIRST_TIME, VARIABLE_TYPE.FIRST_USEITEM, 1);
		CSGameManager.Instance.SetHaveUseTools ();
    }

    public void ShowStore(string SelectItemID)
    {
        m_GameUIManager.ShowStore(CSStoreType.Item,SelectItemID);
    }

    public bool IsShow()
    {
        return m_IsShow;
    }
}
