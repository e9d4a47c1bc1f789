/*
 * Fills a scroll view with item tiles for up to three item lists, adding one tile per frame for
 * each list. Show fades the panel in, removes earlier tiles, stops earlier fills and starts one
 * coroutine for each non-null list. All fills share m_ItemArray, which sets each tile's grid slot
 * and lets Clear destroy every tile.
 */
using UnityEngine;
using System.Collections;

public class CSPlayTable : MonoBehaviour 
{
    public UIPanel m_Panel;

    public GameObject m_ItemPerfab;
    public UIScrollView m_ItemScrollView;

    private ArrayList m_ItemArray = new ArrayList();

    void OnDestroy()
    {
        Clear();
    }

    public void Show(ArrayList Data_G, ArrayList Data_S, ArrayList Data_F)
    {
        CSCommonFunctionScript.AlphaAndScale(m_Panel, CSGlobal.InitAlpha, CSGlobal.InitScale, CSGlobal.FadeTime);

        Clear();

        // Stops fills from an earlier Show so they cannot append old items after the Clear above.
        StopAllCoroutines();
        
        if(Data_G != null)
            StartCoroutine(AddItemList(CSShowTableItemType.ShowTableItem_G, Data_G));
        if(Data_S != null)
            StartCoroutine(AddItemList(CSShowTableItemType.ShowTableItem_S, Data_S));
        if(Data_F != null)
            StartCoroutine(AddItemList(CSShowTableItemType.ShowTableItem_F, Data_F));
        
    }

    IEnumerator AddItemList(CSShowTableItemType Type, ArrayList Data)
    {
        foreach(CSItemPackage _ItemPackage in Data)
        {
            // The slot comes from the shared tile count, so concurrent lists interleave. With four
            // tiles per row, index 5 gives X 1, Y 1 and position (160, -330).
            int _ItemIndex = m_ItemArray.Count;
            int _X = _ItemIndex % 4;
            int _Y = _ItemIndex / 4;
            GameObject _Clone = Instantiate(m_ItemPerfab, Vector3.zero, Quaternion.identity) as GameObject;
            _Clone.transform.parent = m_ItemScrollView.transform;
            _Clone.transform.localScale = Vector3.one;
            _Clone.transform.localPosition = new Vector3(160 * _X, -220 - 110 * _Y, 0);

            CSShowTableItemScirpt _ShowTableItem = _Clone.GetComponent<CSShowTableItemScirpt>();
            _ShowTableItem.SetData(_ItemPackage.m_Item.m_PicName, _ItemPackage.m_Amount, Type);

            m_ItemArray.Add(_Clone);
            m_ItemScrollView.ResetPosition();

            yield return null;
        }
        m_ItemScrollView.ResetPosition();
        yield return null;
    }

    public void Clear()
    {
        foreach(GameObject _Clone in m_ItemArray)
        {
            Destroy(_Clone);
        }
        m_ItemArray.Clear();
    }
}
