/*
 * Drives a blur effect on the attached UITexture. OnGetPosition clamps a position into the 0..1
 * range to set the blur center, then uses HOTween to tween Amount up and back down. Update pushes
 * the amount and center to the blur material only on frames where the amount has changed.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSFilterScript : MonoBehaviour
{
	protected static CSFilterScript s_Instance;
	public static CSFilterScript Instance {
        get { return s_Instance; }
    }

	protected UITexture m_Texture;
	public float m_Amount = 0;
	public Vector2 m_Center = new Vector2(0.5f, 0.5f);
	
	private float m_PreAmount;
	private Material m_Material1;
	private Material m_Material2;
	
	void Awake()
	{
		s_Instance = this;
	}
	
	void Start () { 
		m_Texture = this.GetComponent<UITexture>();
		m_Texture.hideFlags = HideFlags.DontSave;
		m_Material1 = new Material( Shader.Find( "Childhood/CSBlur" ) );
		m_Material2 = new Material( Shader.Find( "Unlit/Transparent Colored" ) );
	}
	
	void OnDestroy ()
	{
		Destroy( m_Material1 );
		Destroy( m_Material2 );
	}
	
	void Update ()
	{
		// Unchanged frames skip the material writes. m_PreAmount starts at 0, so the shader is
		// first written once Amount leaves 0.
		if( m_PreAmount == m_Amount )
		{
			return;
		}
		m_Texture.material = m_Material2;
		m_Texture.material = m_Material1;
		m_Texture.material.SetFloat( "_amount", m_Amount );
		m_Texture.material.SetVector( "_center", m_Center );
		m_PreAmount = m_Amount;
	}
	
	public float Amount {
        get { return m_Amount; }
        set { m_Amount = value; }
    }
	
	/// <summary>
	/// 位置Get
	/// </summary>
    public void OnGetPosition(Vector3 pos, float multipiler){
    	m_Amount = 0;
				
    	m_Center.x = Mathf.Clamp01(pos.x);
		m_Center.y = Mathf.Clamp01(pos.y);
		TweenParms parms = new TweenParms();
		// The peak is a fifth of multipiler, e.g. 2 gives 0.4. The two Yoyo loops of 0.15 s rise
		// to that peak and fall back.
		parms.Prop("Amount",multipiler * 0.2f );
		parms.Ease(EaseType.Linear);
		parms.Loops(2, LoopType.Yoyo); 
		parms.OnComplete(FinishTween);
		HOTween.To(this, 0.15f, parms );
    }
    
    void FinishTween(){
    	m_Amount = 0;
    }
}
