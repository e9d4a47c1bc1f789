/*
 * Empty MonoBehaviour with no fields, callbacks or behaviour of its own.
 */
using UnityEngine;

public class CSBluetoothShooterControlScript : MonoBehaviour {
	
}
