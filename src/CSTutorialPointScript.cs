/*
 * Tags a scene object with one of seven tutorial blocks.
 */
using UnityEngine;

public class CSTutorialPointScript : MonoBehaviour {

	public enum TutorialBlock
	{
	    Tutorial1 = 0,
		Tutorial2 = 1,
		Tutorial3 = 2,
		Tutorial4 = 3,
		Tutorial5 = 4,
		Tutorial6 = 5,
		Tutorial7 = 6,
	};

	public TutorialBlock m_TutorialBlock;
}
