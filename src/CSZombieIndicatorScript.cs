/*
 * Keeps a target GameObject set by Show; while one is set Update calls UpdateDir each frame, and
 * Hide clears it and deactivates this object.
 */
using UnityEngine;

public class CSZombieIndicatorScript : MonoBehaviour
{
	
	// A target which we want to indicate.
	public GameObject m_Target;
	
	protected Camera m_FPSCamera;

	void Start()
	{
	}
	
	void Update()
	{
		if (m_Target)
		{
			UpdateDir();
		}
	}
	
	void UpdateDir()
	{
	}
	
	public void Show(GameObject Target)
	{
		m_Target = Target;
	}
	
	public void Hide()
	{
		m_Target = null;
		gameObject.SetActive (false);
	}
}
