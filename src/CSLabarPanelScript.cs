/*
 * Loads the panel prefab asynchronously under the UI root, then shows its slot view for the first
 * Gold-type slot; destroying this component also destroys the loaded panel.
 */
using UnityEngine;
using System.Collections;

public class CSLabarPanelScript : MonoBehaviour 
{
    private GameObject m_LaBarRoot = null;

	// Use this for initialization
	void Start () 
    {
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("LaBarRoot", "UIPanels", true, LoadingCallBack, CSCoreObjectScript.Instance.UIRoot);
	}

    void LoadingCallBack(GameObject _Panel)
    {
        m_LaBarRoot = _Panel;

        ArrayList _SlotList = CSSlotDataManager.Instance.GetDataByType(CSSlot.CSSlotType.Gold);
        // Needs at least one Gold slot, since an empty list makes this index fail.
        CSSlot _Slot = _SlotList[0] as CSSlot;
        CSSlotScript _Script = m_LaBarRoot.GetComponent<CSSlotScript>();
        _Script.Show(CSSlot.CSSlotType.Gold, _Slot.m_ID);
    }

    void OnDestroy()
    {
        if(m_LaBarRoot != null)
        {
            Destroy(m_LaBarRoot);
            m_LaBarRoot = null;
        }
    }
}
