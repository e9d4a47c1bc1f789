/*
 * Spawns and throws grenade projectiles. HideGrenade hides the held model and calls CreateGrenade,
 * which places a new projectile at the held grenade's pose. CreateGrenade then calls ShootGrenade,
 * which releases the projectile with force and spin and registers it with the current mode's stage
 * manager.
 */
using UnityEngine;

/// <summary>
/// 手榴弾の処理
/// </summary>
public class CSGrenadeScript : MonoBehaviour {
	public float m_ShootSpeed = 500.0f;
	public GameObject m_Hand;
	public GameObject m_Grenade;
	public GameObject m_InstantiateGrenadeBullet;
	public GameObject m_ThrowDirectionObj;
	private GameObject m_InstantiateBullet;
	
	public GameObject GetInstantiateBullet()
	{
		return m_InstantiateBullet;
	}
	
	//手榴弾を隠し、手榴弾用の弾を生成する
	public void HideGrenade()
	{
		MeshRenderer mrc = m_Grenade.GetComponent<MeshRenderer>();
		mrc.enabled = false;
		CreateGrenade();
	}
	
	//手榴弾を有効化する
	public void EnableGrenade()
	{
		MeshRenderer mrc = m_Grenade.GetComponent<MeshRenderer>();
		mrc.enabled = true;
	}
	
	//手榴弾の弾を生成する
	public void CreateGrenade()
	{
		GameObject bullet = Instantiate(m_InstantiateGrenadeBullet) as GameObject;
		if (bullet == null)
		{
			return ;
		}
		
		m_InstantiateBullet = bullet;
		// Parenting with zero local position and rotation copies the held grenade's world pose
		// before release.
		bullet.transform.parent = m_Grenade.transform;
		bullet.transform.localPosition = Vector3.zero;
		bullet.transform.localEulerAngles = Vector3.zero;
		ShootGrenade();
	}
	
	//発射する手榴弾を投擲する
	public void ShootGrenade()
	{
		m_InstantiateBullet.transform.parent = null;
		// This empty object only carries the throw rotation; the projectile takes ownership and
		// destroys it.
		GameObject NullObj = new GameObject();
		NullObj.transform.rotation = m_ThrowDirectionObj.transform.rotation;
		
		Rigidbody rb = m_InstantiateBullet.GetComponent<Rigidbody>();
		
		// With the default m_ShootSpeed of 500, the force has magnitude 500 opposite the direction
		// object's forward axis, and ForceMode.Force applies it over one physics step.
		Vector3 shootVec = NullObj.transform.forward * m_ShootSpeed * -1.0f;
		rb.AddForce(shootVec, ForceMode.Force);
		rb.angularVelocity = shootVec;
		
		CSGrenadeBulletScript grenadeBullet = m_InstantiateBullet.GetComponent<CSGrenadeBulletScript>();
		grenadeBullet.NullObject = NullObj;
		
		// A play mode string other than these three leaves the projectile unregistered.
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
