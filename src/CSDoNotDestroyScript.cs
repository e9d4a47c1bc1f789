using UnityEngine;

public class CSDoNotDestroyScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		// Runs in Start, so the object survives scene loads only from its first frame onward.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
