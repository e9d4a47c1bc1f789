/*
 * Keeps a list of registered module components and runs at most one of them at a time. Modules are
 * registered disabled. ChangeModule calls DoLastRun on the outgoing module, disables it and frees
 * unused assets, then calls DoFirstRun on the new module and enables it. Each frame, Update calls
 * the current module's DoRun and then applies any switch queued by ReadyChange, so a module can
 * ask for a change from inside its own DoRun without being swapped out mid-call. Awake publishes
 * the single instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSModuleControlScript : MonoBehaviour 
{
    //--------------------------------------------------
    //  Singleton
    //--------------------------------------------------
    static protected CSModuleControlScript s_Instance = null;

    static public CSModuleControlScript Instance
    {
        get
        {
			// Instance stays null until this component's Awake runs, so a caller that comes
			// earlier gets null after the error is logged.
			if (s_Instance == null)
            {
                Debug.LogError("You Must Add This Script To GameObject");
            }

            return s_Instance;
        }
    }

	//--------------------------------------------------
    //  All Module Data
    //--------------------------------------------------

    //  已經被註冊的 moduel  (使用中)
    protected List<CSModuleBaseScript> m_ModuleLsit = new List<CSModuleBaseScript>();

	protected int m_CurrentModuleIndex = 0;
    protected CSModuleBaseScript m_CurrentModule = null;

	/// <summary>
	/// A value of -1 means no switch is queued. Any other value is a module ID that is applied at
	/// the end of the next Update.
	/// </summary>
	protected int m_NextModule = -1;

	//每個在 CSModuleBase裡面 而且有把 
	//CSModuleBase->OnDestroy += new CSModuleBase.OnDestroyDelegate(t_Function)
	//這件事情做掉的模組 , 都會在被 Destroy 時 ,
	//呼叫 CSModuleControlScrit->RemoveModule
	public void RemoveModule( CSModuleBaseScript module )
	{
		foreach( CSModuleBaseScript a in m_ModuleLsit )
		{
			if( a == module )
			{
				// The method returns right after Remove because changing the list would make the
				// foreach enumerator throw on its next step.
				m_ModuleLsit.Remove( a );
				Destroy( a );
				return;
			}
		}
	}

    void OnDestroy()
    {
        foreach (CSModuleBaseScript a in m_ModuleLsit)
        {
            if (a == null)
                continue;
            
            Destroy(a);
        }
        m_ModuleLsit.Clear();
    }

    void Awake()
    {
        s_Instance = this;
    }

    public void     RegisterModule( CSModuleBaseScript module )
    {
		if( module == null )
			return;

        //  id 不能重複
        foreach( CSModuleBaseScript a in m_ModuleLsit )
        {
            // A module with a duplicate ID is dropped silently, so the first module registered
            // with an ID wins.
            if( a.ModuleID == module.ModuleID )
                return;
        }

        module.enabled = false;

        //  一開始先 gen 需要使用的 module
        m_ModuleLsit.Add( module );
    }

    // Use this for initialization
    void Start () 
    {
		if( m_ModuleLsit.Count == 0 )
            return;
    }

    void    Update()
    {
		if (m_CurrentModule == null)
			return;

        m_CurrentModule.DoRun();

		if (m_NextModule != -1)
		{
			ChangeModule(m_NextModule);
			m_NextModule = -1;
		}
    }

    void    OnApplicationPause(bool pause)
    {
    }

    void    OnApplicationFocus(bool focus)
    {
    }

    public void ChangeModule(int id)
    {
        bool t_Found = false;

        foreach (CSModuleBaseScript b in m_ModuleLsit)
        {
            if (b.ModuleID == id)
            {
                t_Found = true;
                break;
            }
        }

        if (t_Found == false)
            return;

     
		if (m_CurrentModule != null)
		{
			m_CurrentModule.DoLastRun();
			m_CurrentModule.enabled = false;
			Resources.UnloadUnusedAssets(); 
			System.GC.Collect();
		}

        int index = 0;
        foreach (CSModuleBaseScript a in m_ModuleLsit)
        {
            if (a.ModuleID == id)
            {
				m_CurrentModuleIndex = index;
                m_CurrentModule = a;
				m_CurrentModule.DoFirstRun();
				m_CurrentModule.enabled = true;

                break;
            }

            index++;
        }
    }

	public void ReadyChange(int nextindex)
	{
		m_NextModule = nextindex;
	}
    
    public CSModuleBaseScript CurrentModule()
    {
        return m_CurrentModule;
    }

	public int CurrentMoudleIndex()
	{
		return m_CurrentModuleIndex;	
	}

    public void ResetModule()
    {
        // This re-runs DoLastRun and DoFirstRun on the same module. It throws if no module is
        // current yet.
        ChangeModule(m_CurrentModule.ModuleID);
    }

}
