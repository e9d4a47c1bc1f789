/*
 * Holds per-character inspector data, a model and an equipment texture name for each, behind a
 * static Instance that Awake sets. Reading Instance before then logs an error and returns null.
 */
using UnityEngine;

public class CSGameCenterDataManager : MonoBehaviour {

    public CharacterInformationData[] m_CharacterInformationData;

    protected static CSGameCenterDataManager s_Instance = null;
    public static CSGameCenterDataManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                Debug.LogError("You Must Add This Script To GameObject");
            }
            return s_Instance;
        }
    }

    void Awake () {
        s_Instance = this;
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

    [System.Serializable]
    public class CharacterInformationData
    {
        public GameObject CharacterModel;
        public string EquipmentItemTextureName;
    }
}
