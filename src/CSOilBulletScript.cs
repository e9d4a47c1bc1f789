/*
 * Follows the same explosion flow as the grenade projectile, with a box collider instead of a
 * sphere. On the first collision with anything not tagged Player, it grows the box to 4 by 2 by 4
 * and hides its own mesh. It disables the collider after 0.1 seconds and destroys itself and the
 * thrower's helper object after 2 seconds. The child light is set to zero in Awake and flashed
 * through a tween sequence on explosion.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// オイル爆弾の弾の処理
/// </summary>
public class CSOilBulletScript : MonoBehaviour {
	public GameObject m_ExplosionParticle;
	bool m_IsExplosion; //爆発したか
	/// <summary>
	/// Light values taken from the prefab, kept so the explosion can tween back up to them.
	/// </summary>
	float m_LightRange;
	float m_LightIntensity;
	
	public GameObject NullObject;
	
	//起動中の処理
	private void Awake()
	{
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		renderer.castShadows = false;
		renderer.receiveShadows = false;
		
		if (animation)
			Destroy(animation);
		
		m_LightRange = GetComponentInChildren<Light>().range;
		GetComponentInChildren<Light>().range = 0;
		m_LightIntensity = GetComponentInChildren<Light>().intensity;
		GetComponentInChildren<Light>().intensity = 0;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		//ゾンビならダメージを与える
		if(collision.transform.tag == "Zombie")
		{
			CSZombieBaseScript zombieScript = collision.transform.GetComponent<CSZombieBaseScript>();
			if(zombieScript != null)
			{
				// Damage uses weapon information entry 3 and applies on every zombie contact,
				// including contacts with the enlarged box before Close runs.
				zombieScript.Damage(CSGameManager.Instance.m_WeaponInformation[3].m_WeaponDamage);
			}
		}
		
		if(m_IsExplosion == false && collision.transform.tag != "Player")
		{
			BoxCollider boxCollider = GetComponent<BoxCollider>();
			boxCollider.size = new Vector3(4.0f,2.0f,4.0f);
			
			m_IsExplosion = true;
			// After this line the field refers to the spawned instance rather than the prefab.
			m_ExplosionParticle = Instantiate(m_ExplosionParticle, transform.position, transform.rotation) as GameObject;
			
			Sequence lightSequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            lightSequence.Insert(0.0f, HOTween.To(GetComponentInChildren<Light>(), 0.5f, new TweenParms().Prop("range", m_LightRange)));
            lightSequence.Insert(0.0f, HOTween.To(GetComponentInChildren<Light>(), 0.5f, new TweenParms().Prop("intensity", m_LightIntensity)));
            lightSequence.Insert(0.5f, HOTween.To(GetComponentInChildren<Light>(), 1.0f, new TweenParms().Prop("range", 1.0f)));
            lightSequence.Insert(0.5f, HOTween.To(GetComponentInChildren<Light>(), 1.0f, new TweenParms().Prop("intensity", 3.0f)));
            lightSequence.Play();
			
			//音出す設定なら音出す
			if(CSPlayerData.Instance.GetSound() == true)
			{
				AudioSource audioSource = GetComponent<AudioSource>();
				audioSource.Play();
			}
			
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			meshRenderer.enabled = false;
			
			Invoke("Close",0.1f);
			Invoke("Destroy",2.0f);
		}
	}
	
	void Destroy()
	{
		DestroyObject(gameObject);
		Destroy(NullObject);
	}
	
	void Close()
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.enabled = false;
	}
}
