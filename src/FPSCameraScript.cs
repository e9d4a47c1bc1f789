/*
 * Holds touch and gyro look state for the first-person camera. GetGyroRotateRate returns the
 * scaled unbiased gyro rate with Y negated in several orientations, or zero while homing. HomeGyro
 * tweens LastAngle back to zero with HOTween and clears the homing flag when the tween completes.
 * Start and Update are empty.
 */
using UnityEngine;

public class FPSCameraScript : MonoBehaviour {

	public bool m_IsMouseLook = false;
	public Touch m_Touch;
	public Vector2 m_DeltaTouchPosition;
	
	public bool m_UseGyro = false;
	protected Vector3 m_GyroRotateRate;
	public bool m_IsHomeGyro = false;

	public float m_HomeGyroSpeed = 0.25f;
	public float m_GyroSensitive = 2.0f;
	
	private Vector2 m_TargetAngle = Vector2.zero;
	private Vector2 m_LastAngle = Vector2.zero;
	
	#region GetSetFunction
	public Vector2 TargetAngle
	{
		get { return m_TargetAngle; }
		set { m_TargetAngle = value; }
	}
	public Vector2 LastAngle
	{
		get { return m_LastAngle; }
		set { m_LastAngle = value; }	
	}
	#endregion
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public Vector3 GetGyroRotateRate()
	{
		// Gyro input is ignored until the homing tween finishes.
		if(m_IsHomeGyro) return Vector3.zero;
		
		// Scaled by sensitivity: with the default of 2, a rate of 0.5 becomes 1.
		m_GyroRotateRate = Input.gyro.rotationRateUnbiased*m_GyroSensitive;
		// Y is negated for LandscapeLeft, LandscapeRight, FaceUp, FaceDown and Unknown; the
		// portrait orientations keep the raw sign.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			m_GyroRotateRate.y = -m_GyroRotateRate.y;	
		}else if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			m_GyroRotateRate.y = -m_GyroRotateRate.y;
		}else if(Input.deviceOrientation == DeviceOrientation.FaceUp)
		{
			m_GyroRotateRate.y = -m_GyroRotateRate.y;
		}else if(Input.deviceOrientation == DeviceOrientation.FaceDown)
		{
				m_GyroRotateRate.y = -m_GyroRotateRate.y;
		}else if(Input.deviceOrientation == DeviceOrientation.Unknown)
		{
			m_GyroRotateRate.y = -m_GyroRotateRate.y;
		}
		return m_GyroRotateRate;
	}
	
	protected void HomeGyroOver()
	{
		m_IsHomeGyro = false;
	}
	public void HomeGyro()
	{
		m_IsHomeGyro = true;
		// Kills tweens already running on this object, so a repeated call restarts homing.
		Holoville.HOTween.HOTween.Kill(this);
		Holoville.HOTween.TweenParms tParms = new Holoville.HOTween.TweenParms();
		tParms.AutoKill(true);
		
		// HOTween finds the property by name, so renaming LastAngle breaks the tween.
		tParms.Prop("LastAngle",Vector2.zero);
		tParms.Ease(Holoville.HOTween.EaseType.EaseInSine);
		tParms.OnComplete(HomeGyroOver);
		// m_HomeGyroSpeed is the tween's duration in seconds, so a larger value homes more slowly.
		Holoville.HOTween.HOTween.To(this,m_HomeGyroSpeed,tParms);
	}
}
