/*
 * Awake adds the stage manager that matches the current level's play type (Live, Normal or PvP) to
 * this object. Any other type adds none.
 */
using UnityEngine;

public class CSChooseStageModeScript : MonoBehaviour {

	void Awake () {

        CSLevel _Level = CSLevelManager.Instance.GetDataByID(CSGameData.m_GameLevel);

        if(_Level.m_Type == CSLevelPlayType.Live)
        {
            gameObject.AddComponent<CSDeathModeStageManger>();
        }
        else if(_Level.m_Type == CSLevelPlayType.Normal)
        {
            gameObject.AddComponent<CSStageManager>();
        }
        else if(_Level.m_Type == CSLevelPlayType.PvP)
        {
            gameObject.AddComponent<CSPvPStageManager>();
        }

	}
	

}
