/*
 * Spawns and throws oil projectiles. HideOil hides the held model and calls CreateOil, which
 * places a new projectile at the held oil's pose. CreateOil then calls ShootOil, which releases
 * the projectile and registers it with the current mode's stage manager.
 */
using UnityEngine;

/// <summary>
/// オイル銃の処理
/// </summary>
public class CSOillScript : MonoBehaviour {
	public GameObject m_Hand;
	public GameObject m_oil;
	public GameObject m_OilBullet;
	private GameObject m_InstantiateOilBullet;
	public float m_ShootSpeed = 500.0f;
	public float m_ShootAngle = 0.0f;
	
	public GameObject m_ThrowDirectionObj;
	
	/// <summary>
	/// CSOilShooterScript.TryFire refuses to fire while this is non-null. The projectile destroys
	/// itself 2 seconds after exploding, and Unity's destroyed-object null comparison then lets
	/// firing resume.
	/// </summary>
	public GameObject GetInstantiateOilBullet()
	{
		return m_InstantiateOilBullet;
	}
	
	//オイルを隠し、次のオイルを生成する
	public void HideOil()
	{
		MeshRenderer mrc = m_oil.GetComponent<MeshRenderer>();
		mrc.enabled = false;
		CreateOil();
	}
	
	//オイルを有効化する
	public void EnableOil()
	{
		MeshRenderer mrc = m_oil.GetComponent<MeshRenderer>();
		mrc.enabled = true;
	}
	
	//オイルを作る
	public void CreateOil()
	{
		GameObject oilBullet = Instantiate(m_OilBullet) as GameObject;
		// A null result leaves the previous projectile reference in place and throws nothing.
		if (oilBullet == null)
		{
			return ;
		}
		
		m_InstantiateOilBullet = oilBullet;
		oilBullet.transform.parent = m_oil.transform;
		oilBullet.transform.localPosition = Vector3.zero;
		oilBullet.transform.localEulerAngles = Vector3.zero;
		ShootOil();
	}
	
	//次に発射するオイルを投擲する
	public void ShootOil()
	{
		m_InstantiateOilBullet.transform.parent = null;
		GameObject NullObj = new GameObject();
		NullObj.transform.rotation = m_ThrowDirectionObj.transform.rotation;
		
		Rigidbody rb = m_InstantiateOilBullet.GetComponent<Rigidbody>();
		
		// Throws along the negative forward axis of the direction object, and the same vector is
		// reused as angular velocity to spin the projectile.
		Vector3 shootVec = NullObj.transform.forward * m_ShootSpeed * -1.0f;
		rb.AddForce(shootVec, ForceMode.Force);
		rb.angularVelocity = shootVec;
		
		CSOilBulletScript oilBulletScript = m_InstantiateOilBullet.GetComponent<CSOilBulletScript>();
		oilBulletScript.NullObject = NullObj;
		
		//今いるモードのマネージャにオブジェクト生成を報告
		if(CSPlayerControllerScript.Instance.m_NowPlayMode == "Normal")
		{
			CSStageManager.Instance.AddObjToNowFloor(m_InstantiateOilBullet);
		}
		else if(CSPlayerControllerScript.Instance.m_NowPlayMode == "Death")
		{
			CSDeathModeStageManger.Instance.AddObjToNowFloor(m_InstantiateOilBullet);
		}
		else if(CSPlayerControllerScript.Instance.m_NowPlayMode == "PvP")
		{
			CSPvPStageManager.Instance.AddObjToNowFloor(m_InstantiateOilBullet);
		}
	}
}
