/*
 * Picks the crosshair image for the current weapon slot. It shows the In texture when a ray from
 * the centre of the FPS camera hits layer 10 within 100 units, and the Out texture otherwise. The
 * ray is cast only in alternating quarter-second windows, and the other windows show Out. In
 * control mode 2, the Handgun and Sword slots follow the UI cursor, and other slots sit at the
 * world origin. During the tutorial, the first hit while clicking is allowed pauses the game and
 * advances to the fire step.
 */
using UnityEngine;

public class CSCrossHairScript : MonoBehaviour
{

    protected Camera m_FPSCamera;
    protected UITexture m_CrossTexture;

    protected bool m_CanDoRaycast;
    protected float m_Timer;

    public static bool s_IsTutorialRotate = false;

    void Start()
    {
        m_FPSCamera = CSPlayerControllerScript.Instance.m_FPCamera.gameObject.GetComponent<Camera>();
        m_CrossTexture = gameObject.GetComponent<UITexture>();

        m_CrossTexture.mainTexture = CSGameManager.Instance.m_ImageCrosshairAll_Out[CSGameManager.Instance.m_NowWeaponPart];

        m_CrossTexture.width = 58;
        m_CrossTexture.height = 58;

        if (CSTutorialManager.Instance.IsInTutorial() == false)
        {
            s_IsTutorialRotate = true;
        }
    }

    void Update()
    {
        if (CSPlayerData.Instance.GetControl() == 2)
        {
            if (CSGameManager.Instance.m_NowWeaponPart == WEAPON_PART.Handgun || CSGameManager.Instance.m_NowWeaponPart == WEAPON_PART.Sword)
            {
                Vector3 _Pos = CSGameUIManager.Instance.m_NowCursorScreenPos;
                _Pos = Camera.main.ScreenToWorldPoint(_Pos);
                m_CrossTexture.transform.position = _Pos;
            }
            else
            {
                m_CrossTexture.enabled = true;
                m_CrossTexture.transform.position = new Vector3(0, 0, 0);
            }
        }

        m_Timer += Time.deltaTime;

        // Every 0.25 s m_CanDoRaycast flips, giving 0.25 s of per-frame raycasts followed by 0.25
        // s without.
        if (m_Timer >= 0.25f)
        {
            m_CanDoRaycast = !m_CanDoRaycast;
            m_Timer = 0.0f;
        }

        if(m_CanDoRaycast)
        {
            if (m_FPSCamera != null)
            {
                // 1 << 10 is 1024, which selects layer 10 only.
                int _LayerMask = 1 << 10;
                Ray _Ray = m_FPSCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                RaycastHit _Hit;

                if (Physics.Raycast(_Ray, out _Hit, 100.0f, _LayerMask))
                {
                    m_CrossTexture.mainTexture = CSGameManager.Instance.m_ImageCrosshairAll_In[CSGameManager.Instance.m_NowWeaponPart];

                    // s_IsTutorialRotate limits this step to one run. Start sets it true outside
                    // the tutorial, so the step does not run there. Because it is static, all
                    // crosshair instances share the flag.
                    if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.IsCanClick() && s_IsTutorialRotate == false)
                    {
                        s_IsTutorialRotate = true;
                        CSGameManager.s_IsPause = true;
                        CSGameUIManager.Instance.m_Move_Btn.gameObject.SetActive(false);
                        CSGameUIManager.Instance.m_Fire_Btn.gameObject.SetActive(true);
                        CSTutorialManager.Instance.Click();
                        CSTutorialManager.Instance.DoTutorial(null);
                    }
                }
                else
                {
                    m_CrossTexture.mainTexture = CSGameManager.Instance.m_ImageCrosshairAll_Out[CSGameManager.Instance.m_NowWeaponPart];
                }
            }
        }
        else
        {
            m_CrossTexture.mainTexture = CSGameManager.Instance.m_ImageCrosshairAll_Out[CSGameManager.Instance.m_NowWeaponPart];
        }
    }
}

/// <summary>
/// Battle weapon slots (CSGameManager.m_NowWeaponPart).
/// </summary>
public static class WEAPON_PART
{
	public const int Handgun = 0;
	public const int Sword = 2;
}
