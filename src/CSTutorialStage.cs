/*
 * Holds a stage prefab's ordered tutorial steps, which CSTutorialManager passes to
 * CSTutorialScript.
 */
using UnityEngine;

public class CSTutorialStage : MonoBehaviour 
{
	public CSTutorial[] m_AllTutorial;
}
