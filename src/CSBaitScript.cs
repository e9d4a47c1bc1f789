/*
 * Spawns and launches the bait projectile from a held grenade. HideGrenade hides the held mesh and
 * calls CreateGrenade, which instantiates the bait prefab at the holder's origin and at once calls
 * ShootGrenade. ShootGrenade unparents the bait and pushes it along a new direction object that
 * copies m_ThrowDirectionObj's rotation. It hands that object to the bait, which destroys it
 * later. It then registers the bait with the stage manager for the player's current play mode.
 * EnableGrenade shows the held mesh again.
 */
using UnityEngine;

public class CSBaitScript : MonoBehaviour {

	public GameObject m_Hand;
	public GameObject m_Grenade;
	private GameObject m_InstantiateBullet;
	public GameObject m_InstantiateGrenadeBullet;
	public float m_ShootAngle;
	public float m_ShootSpeed = 500.0f;
	public GameObject m_ThrowDirectionObj;

	public GameObject GetInstantiateBullet ()
	{
		return m_InstantiateBullet;
	}

	public void HideGrenade()
	{
		MeshRenderer mr=  m_Grenade.GetComponent<MeshRenderer>();
		mr.enabled = false;
		CreateGrenade();
	}

	public void EnableGrenade()
	{
		MeshRenderer mr=  m_Grenade.GetComponent<MeshRenderer>();
		mr.enabled = true;
	}

	public void CreateGrenade()
	{
		GameObject bullet = Instantiate(m_InstantiateGrenadeBullet) as GameObject;

		if(bullet == null) return;

		m_InstantiateBullet = bullet;
		bullet.transform.parent = m_Grenade.transform;
		bullet.transform.localPosition = Vector3.zero;
		bullet.transform.localEulerAngles = Vector3.zero;

		ShootGrenade();
	}

	public void ShootGrenade()
	{
		m_InstantiateBullet.transform.parent = null;

		GameObject directionObj = new GameObject();
		directionObj.transform.rotation = m_ThrowDirectionObj.transform.rotation;
		
		Rigidbody BulletRigidbody = m_InstantiateBullet.GetComponent<Rigidbody>();
		// The -1 sends the bait along the direction object's back rather than its forward axis.
		// The same vector also sets the spin.
		Vector3 velocity = directionObj.transform.forward * m_ShootSpeed * -1;
		BulletRigidbody.AddForce(velocity, ForceMode.Force);
		BulletRigidbody.angularVelocity = velocity;

		CSBaitBulletScript baitBullet = m_InstantiateBullet.GetComponent<CSBaitBulletScript>();

		baitBullet.NullObject = directionObj;


		if(CSPlayerControllerScript.Instance.m_NowPlayMode == "Normal")
		{
			CSStageManager.Instance.AddObjToNowFloor(m_InstantiateBullet);	
		}
		else if(CSPlayerControllerScript.Instance.m_NowPlayMode == "Death")
		{
			CSDeathModeStageManger.Instance.AddObjToNowFloor(m_InstantiateBullet);	
		}
		else if(CSPlayerControllerScript.Instance.m_NowPlayMode == "PvP")
		{
			CSPvPStageManager.Instance.AddObjToNowFloor(m_InstantiateBullet);	
		}
	}
}
