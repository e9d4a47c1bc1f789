using UnityEngine;

/// <summary>
/// Only logs trigger entries; it changes no health.
/// </summary>
public class CSPlayerHealthScript : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void OnTriggerEnter(Collider _Other)
	{
		Debug.Log("I hurt");
	}
}
