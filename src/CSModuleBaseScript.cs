using UnityEngine;

public class CSModuleBaseScript : MonoBehaviour
{
    //--------------------------------------------------
    //  Event define
    //--------------------------------------------------
   
    //  當這個 moduel destory 時 呼叫 OnDestoyDelegate
    public delegate void OnDestroyDelegate( CSModuleBaseScript module );
	/// <summary>
	/// A static event, so every module's destruction reaches every subscriber, whichever controller
	/// owns it.
	/// </summary>
	public static event OnDestroyDelegate m_OnDestroyDelegate;

	/// <summary>
	/// ChangeModule matches modules by this ID, so every registered module needs its own value.
	/// </summary>
	protected int m_ModuleID;

    public int ModuleID
    {
        get
        {
            return m_ModuleID;
        }
    }

    //--------------------------------------------------
    //  Condtrol
    //--------------------------------------------------
    void OnDestroy()
    {
		// The event is raised before Unity finishes tearing the component down.
		if( m_OnDestroyDelegate != null )
			m_OnDestroyDelegate( this );
    }

    public virtual void Initial()
    {
    }

    public virtual void Destroy()
    {
    }

    //  換到現在這個 moduel 時 執行一次
    public virtual void DoFirstRun()
    {

    }

    //  現在這個 moduel 被換掉時 執行一次
    public virtual void DoLastRun()
    {

    }

    //  可以把想處理的任的放在這
    public virtual void DoRun()
    {

    }

    //  處理 輸入對應的 function
    public virtual void Mapping()
    {

    }
}
