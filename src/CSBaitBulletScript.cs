/*
 * Makes a thrown bait that lures zombies. While a non-boss zombie in its MOVE or CRAWL state stays
 * inside the bait's trigger, the bait stores that zombie in a free slot and points the zombie's
 * bait and target at itself. It stops once every slot is filled. Awake gives the body
 * gravity-driven, non-kinematic physics. BeHurt counts the bait's health down and removes the bait
 * and its helper direction object a quarter second after it reaches zero.
 */
using UnityEngine;

public class CSBaitBulletScript : MonoBehaviour
{
	/// <summary>
	/// Slots for lured zombies. The array length caps how many zombies one bait holds, and a null
	/// entry marks a free slot.
	/// </summary>
	public GameObject[] m_ZombieArray;
	public int m_BaitHealth = 10;
	public GameObject NullObject;

	public float              m_Speed = 30;
	
	public void BeHurt(int _Damage)
	{
		// Each call takes exactly one point whatever _Damage is, so with the default of 10 the
		// tenth call schedules destruction.
		m_BaitHealth --;
		
		if(m_BaitHealth <= 0) {
			Invoke("DestroyBait" , 0.25f);
		}
	}
	
	private void DestroyBait()
	{
		Destroy(NullObject);
		Destroy(gameObject);
	}
	
	public bool IsFull()
	{
		bool isFull = true;
		for(int i = 0;i<m_ZombieArray.Length;i++)
		{
			if(m_ZombieArray[i] == null)
			{
				isFull = false;
			}
		}
		
		return isFull;
	}
	
	public void AddZombieToArray(GameObject _Zombie)
	{
		for(int i = 0;i<m_ZombieArray.Length;i++)
		{
			if(m_ZombieArray[i] == null)
			{
				m_ZombieArray[i] = _Zombie;
				break;
			}
		}
	}

	void OnTriggerStay( Collider _Zombie )
	{
		if(_Zombie.tag != "Zombie") return;
		
		if(IsFull()) return;
		
		CSZombieBaseScript zombieScript = _Zombie.GetComponent<CSZombieBaseScript>();
		
		if(zombieScript == null) return;
		
		if(zombieScript.m_ZombieType == CSZombieBaseScript.ZOMBIE_TYPE.BOSS) return;
		
		if(zombieScript.m_IsEatBait) return;
		
		// Zombies in any other state, or already eating a bait, are not claimed, so the same
		// zombie never fills two slots of one bait.
		if(zombieScript.m_State == CSZombieBaseScript.ZOMBIE_STATE.MOVE || zombieScript.m_State == CSZombieBaseScript.ZOMBIE_STATE.CRAWL)
		{
			AddZombieToArray(_Zombie.gameObject);
			zombieScript.m_Bait = gameObject;
			zombieScript.m_Target = gameObject;
			zombieScript.GetNavMeshAgent.stoppingDistance = 0.25f;
			zombieScript.m_IsEatBait = true;
		}
	}

	void Awake() 
	{
		rigidbody.isKinematic = false;
		rigidbody.useGravity  = true;

		renderer.castShadows = false;
		renderer.receiveShadows = false;

		if(animation) {
			Destroy(animation);
		}
	}


	public void ThrowOut(float speed, float angle , Transform trans) {
		GameObject goTemp = new GameObject();
		goTemp.name = "baitgameobject";
		goTemp.transform.rotation = trans.rotation;
		goTemp.transform.RotateAround(trans.right, angle);
		Vector3 velocity = goTemp.transform.forward  * m_Speed;
		Destroy(goTemp);
		rigidbody.AddForce(velocity, ForceMode.Force);
		rigidbody.angularVelocity = velocity;

	}


	
}
