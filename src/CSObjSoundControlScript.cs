/*
 * Plays the attached AudioSource at start only when player data exists and sound is enabled.
 */
using UnityEngine;

public class CSObjSoundControlScript : MonoBehaviour
{
	void Start () {
		AudioSource source = GetComponent<AudioSource>();
		if(CSPlayerData.Instance != null && CSPlayerData.Instance.GetSound()==true)
			source.Play ();
	}
}
