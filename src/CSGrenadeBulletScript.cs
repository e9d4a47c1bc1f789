/*
 * Turns a thrown grenade into a one-time explosion. Awake stores the child light's range and
 * intensity and sets both to zero. The first collision with anything not tagged Player widens the
 * sphere collider, spawns the explosion effect, flashes the light, plays the sound, freezes the
 * body and hides the mesh. Two delayed calls then disable the collider after 0.25 seconds and,
 * after 2 seconds, destroy this object and the helper object handed in by the thrower.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// 手榴弾の弾の処理
/// </summary>
public class CSGrenadeBulletScript : MonoBehaviour {
	public GameObject m_ExplosionParticle;
	/// <summary>
	/// Set on the first qualifying collision, so the explosion branch runs only once.
	/// </summary>
	bool m_IsExplosion; //爆発したか
	float m_LightRange;
	float m_LightIntensity;
	
	/// <summary>
	/// Empty direction object created by the thrower, destroyed together with this projectile.
	/// </summary>
	public GameObject NullObject;

	public GameObject m_GrenadeBulletObj;

	public float m_EffectRadius;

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
			// Zombie damage is checked before the explosion guard, so zombies touching the
			// enlarged collider are still hit until Close disables it.
			CSZombieBaseScript zombieScript = collision.transform.GetComponent<CSZombieBaseScript>();
			if(zombieScript != null)
			{
				zombieScript.Damage(CSGameManager.Instance.m_WeaponInformation[3].m_WeaponDamage);
			}
		}
		
		if(m_IsExplosion == false && collision.transform.tag != "Player")
		{
			SphereCollider sphereCollider = GetComponent<SphereCollider>();
			sphereCollider.radius = m_EffectRadius;
			
			m_IsExplosion = true;
			m_ExplosionParticle = Instantiate(m_ExplosionParticle, transform.position, transform.rotation) as GameObject;
			
			// The light rises to the stored range and intensity over the first 0.5 seconds, then
			// fades to range 1 and intensity 3 between 0.5 and 1.5 seconds.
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
			MeshRenderer meshRenderer = m_GrenadeBulletObj.GetComponent<MeshRenderer>();
			meshRenderer.enabled = false;
			
			Invoke("Close",0.25f);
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
		SphereCollider sphereCollider = GetComponent<SphereCollider>();
		sphereCollider.enabled = false;
	}
}
