using UnityEngine;

/// <summary>
/// Only logs when it is destroyed.
/// </summary>
public class TESTUSE : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        print("Script was destroyed");
    }
}
