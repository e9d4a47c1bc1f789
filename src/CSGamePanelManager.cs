/*
 * Lazy singleton for the in-game weapon bar: it slides the bar open or closed, asks CSGameManager
 * to switch weapons, and keeps the cursor visible every frame.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSGamePanelManager : MonoBehaviour
{
    protected static CSGamePanelManager s_Instance;

    /// <summary>
    /// If no instance exists, one is created on a new GameObject. AddComponent runs Awake at once,
    /// which sets s_Instance before it is returned. An instance created this way has no m_WeaponBar
    /// assigned.
    /// </summary>
    public static CSGamePanelManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject instance = new GameObject("CSGamePanelManager");
                instance.AddComponent<CSGamePanelManager>();
                Debug.Log("add GameObject");
            }
            return s_Instance;
        }
    }

    public GameObject m_WeaponBar;
    private bool m_WeaponBarIsOpen = false;

    void Awake()
    {
        s_Instance = this;
    }

    void Start()
    {
        
    }

    private void Update()
    {
        // Set every frame, so the cursor stays visible whatever else hides it.
        Screen.showCursor = true;
    }

    /// <summary>
    /// The flag flips as soon as a click lands, so a second click mid-slide starts the opposite
    /// 0.5-second slide. Opening moves the bar to x -182 and closing moves it to x -240.
    /// </summary>
    private void PlayerClickWeaponBar()
    {
        if (!m_WeaponBarIsOpen)
        {
            m_WeaponBarIsOpen = true;
            Sequence moveToOpen = new Sequence();
            moveToOpen.Append(HOTween.To(m_WeaponBar.transform,
                0.5f, new TweenParms().Prop("localPosition", new Vector3(-182.0f, -9.0f, 0.0f))));
            moveToOpen.Play();
        }
        else
        {
            m_WeaponBarIsOpen = false;
            Sequence moveToClose = new Sequence();
            moveToClose.Append(HOTween.To(m_WeaponBar.transform,
                0.5f, new TweenParms().Prop("localPosition", new Vector3(-240.0f, -9.0f, 0.0f))));
            moveToClose.Play();
        }
    }

    /// <summary>
    /// Each change method passes its part value minus one, so ChangeWeapon gets an index one below
    /// the enum value.
    /// </summary>
    private void ChangePistol()
    {
        Debug.Log("In ChangePistol");
        CSGameManager.Instance.ChangeWeapon(CSEquipmentPart.Pistol - 1);   
    }

    private void ChangeRifle()
    {
        Debug.Log("In ChangeRifle");
        CSGameManager.Instance.ChangeWeapon(CSEquipmentPart.Rifle - 1);    
    }

    private void ChangeHand()
    {
        Debug.Log("In ChangeHand");
        CSGameManager.Instance.ChangeWeapon(CSEquipmentPart.Hand - 1);    
    }

    private void ChangePelt()
    {
        Debug.Log("In ChangePelt");
        CSGameManager.Instance.ChangeWeapon(CSEquipmentPart.Pelt - 1);  
    }
}
