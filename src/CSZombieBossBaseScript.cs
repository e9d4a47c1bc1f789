/*
 * Boss zombie with weak-point markers ("bull eyes"), each a marker object with a particle effect
 * and its own hit count. Start finds each effect in a child named "BullEyeEffect", resets health,
 * hides all markers and turns to face the target. ShowBullEyeMark turns a marker on. While the
 * boss is attacking, each Damage call checks whether the crosshair lies over an active marker on
 * screen, fades that marker and hides it when its hits run out. Boss death is counted once, and
 * then the state becomes DIE.
 */
using UnityEngine;

//---------------------------------------------------------------------------
//此物件需要跟Zombie.fsm 共同操作, 大魔王有自己的fsm表格式

//魔王
public class CSZombieBossBaseScript : CSZombieBaseScript 
{
	public ZombieBullEye[] m_ZombieBullEye;
	/// <summary>
	/// Clamped in Start to the number of markers.
	/// </summary>
	public int m_BullEyeShowCount = 2;  //幾個顯示

	//---------------------------------------------------------------------------
	[System.Serializable]  
	public class ZombieBullEye
	{
		public bool m_IsActive;  //是否被啟動, 啟動後要打掉幾次才消掉
		public GameObject m_BullEye;			//標的物("BullEye0")
		public ParticleSystem m_BullEyeEffect;	//("BullEye0/BullEyeEffect")
		public int m_MaxHealth = 3;  //血的上限
		public int m_Health = 3;  //目前生命值
	}

	//---------------------------------------------------------------------------
	protected override void Start () 
	{
		base.Start();

		//強制抓取
		for(int i = 0; i < m_ZombieBullEye.Length; i++)
		{
			// Each marker object needs a child named "BullEyeEffect" that carries a
			// ParticleSystem.
			m_ZombieBullEye[i].m_BullEyeEffect = m_ZombieBullEye[i].m_BullEye.transform.FindChild("BullEyeEffect").gameObject.GetComponent<ParticleSystem>();
			m_ZombieBullEye[i].m_Health = m_ZombieBullEye[i].m_MaxHealth;
		}

		//會檢查是否大於陣列長度
		if(m_BullEyeShowCount >= m_ZombieBullEye.Length)
		{
			m_BullEyeShowCount = m_ZombieBullEye.Length;
		}

		transform.forward = m_Target.transform.position - transform.position;
		RemoveAllBullEye();

		// Set after base.Start, so the type is BOSS from then on.
		m_ZombieType = CSZombieBaseScript.ZOMBIE_TYPE.BOSS; //boss 特別處理 為了一些判定 寫在此
	}

	//---------------------------------------------------------------------------
	//Boss受到攻擊 要額外判斷是否為要打的位置
	public override void Damage(float damage)
	{
		if (CSGameManager.s_IsInvincibleZombie)  //無敵設定
		{
			return;
		}

		if(m_State == ZOMBIE_STATE.FADEIN)
			return;

		// Defense is subtracted before DamageJob; for example, 30 damage against defense 10 passes
		// 20.
		damage -= m_Defense;  //扣除防禦力
		DamageJob(damage);
		
		// Only weapon parts 0 and 1 count as shots that hit a zombie.
		if(CSGameManager.Instance.m_NowWeaponPart == 0 || CSGameManager.Instance.m_NowWeaponPart == 1)
		{
			CSGameManager.Instance.AddShootZombieCount();
		}

		// Runs on every damage call, but it acts only while the boss is attacking.
		DamageBullEye();

		if (m_CurrentHealth <= 0.0f)
		{
			// A boss that is already dying, fading out or recycled is not counted or sent to DIE
			// again.
			if(m_State == ZOMBIE_STATE.DIE || m_State == ZOMBIE_STATE.FADEOOUT || m_State == ZOMBIE_STATE.RECYCLE)
			{
				return;
			}
			
			CSGameManager.Instance.AddKillZombieCount();
			CSGameManager.Instance.AddKillZombieBossCount();
			ChangeState(ZOMBIE_STATE.DIE);
		}
	}

	//---------------------------------------------------------------------------
	//秀出要打的標記
	public void ShowBullEyeMark(int Index)
	{
		if(m_ZombieBullEye[Index].m_IsActive == false)
		{
			m_ZombieBullEye[Index].m_IsActive = true;
			m_ZombieBullEye[Index].m_BullEye.SetActive(true);
			// Restores full alpha on the effect, since hits fade it.
			Color color = m_ZombieBullEye[Index].m_BullEyeEffect.startColor;
			color.a = 1;
			m_ZombieBullEye[Index].m_BullEyeEffect.startColor = color;
		}
	}

	//---------------------------------------------------------------------------
	//傷害要打的標記
	public void DamageBullEye()
	{
		if(m_State != ZOMBIE_STATE.ATTACK)
		{
			return;
		}
		
		foreach(ZombieBullEye eye in m_ZombieBullEye)
		{
			if(eye.m_IsActive == false)
				continue;

			// Both points are in screen pixels: the marker is projected with m_MainCamera and the
			// crosshair with Camera.main.
			var ScreenBullEyePos = m_MainCamera.WorldToScreenPoint(eye.m_BullEye.transform.position);
			Debug.Log("Bull Eye WordToViewPoint : " + ScreenBullEyePos);
			var ScreenCrossHairPoint = Camera.main.WorldToScreenPoint(CSGameUIManager.Instance.CrossHair.transform.position);
			Debug.Log("CrossHairWordToViewPoint : " + ScreenCrossHairPoint);

			// A hit needs the crosshair within 15 pixels of the marker on both axes, a 30 by 30
			// pixel square.
			if(ScreenCrossHairPoint.x <= ScreenBullEyePos.x + 15 &&
				ScreenCrossHairPoint.x >= ScreenBullEyePos.x - 15 &&
				ScreenCrossHairPoint.y <= ScreenBullEyePos.y + 15 &&
				ScreenCrossHairPoint.y >= ScreenBullEyePos.y - 15	)
			{
				eye.m_Health--;
				
				// Each hit multiplies alpha by the remaining fraction, so the fading compounds.
				// With 3 max health, alpha is 2/3 after the first hit and 2/3 * 1/3 = 2/9 after
				// the second.
				float t = (float)eye.m_Health / eye.m_MaxHealth;
				Color color = eye.m_BullEyeEffect.startColor;
				color.a *= t;
				eye.m_BullEyeEffect.startColor = color;

				if(eye.m_Health <= 0)
				{
					RemoveBullEye(eye);
				}		
			}


		}
	}

	///---------------------------------------------------------------------------
	//移除要打的標記
	public void RemoveBullEye(ZombieBullEye BullEye)
	{
		// Matches by reference, so only that marker is hidden; its health is not reset here.
		foreach(ZombieBullEye eye in m_ZombieBullEye)
		{
			if(eye == BullEye)
			{
				eye.m_IsActive = false;
				eye.m_BullEye.SetActive(false);
			}
		}
	}

	//---------------------------------------------------------------------------
	public void RemoveAllBullEye()
	{
		// Hides every marker and refills its health, ready for the next ShowBullEyeMark.
		foreach(ZombieBullEye eye in m_ZombieBullEye)
		{
			eye.m_IsActive = false;
			eye.m_BullEye.SetActive(false);
			eye.m_Health = eye.m_MaxHealth;
		}
	}


}
