using UnityEngine;

/// <summary>
/// Holds a part tag and an owner reference but does no work yet; DoHit is empty.
/// </summary>
public class CSZombieBodyPartScript : MonoBehaviour
{
	public enum BODY_PART
	{
		NONE = 0,
		ARM_R, 
		ARM_L, 
	}

	public BODY_PART m_BodyPart;
	public CSZombieBaseScript m_ZombieBase;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//---------------------------------------------------------------------------
	public void DoHit()
	{
	}
}
