/*
 * Spins the object about its Z axis at rotateSpeed degrees per second, reversing direction every
 * changetime seconds when changetime is nonzero.
 */
using UnityEngine;

public class CSRotate : MonoBehaviour {
	public float rotateSpeed;
	public float changetime;
	private float acctime;
	
	void Update () {
		if(changetime != 0){
		 	acctime -= Time.deltaTime;
			if(acctime < 0){
				rotateSpeed *= -1;
				acctime = changetime;
			}
		}
		
		transform.Rotate(new Vector3 (0, 0, rotateSpeed) * Time.deltaTime);
	}
}
