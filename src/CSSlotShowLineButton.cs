/*
 * Shows or hides one line object, switching the glow camera to match.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CSSlotShowLineButton : MonoBehaviour {
	public GameObject m_Line;


	public void SetLineActive(bool Active){
		CSGlow11Camera.Instance.SetEanble(Active);
		m_Line.SetActive(Active);
	}
}
