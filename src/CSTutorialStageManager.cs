/*
 * Sets up the tutorial scene as a singleton that creates itself on demand. Start loads the
 * tutorial floor asynchronously, and its callback then loads the model of the player's role. That
 * second callback places the player at the floor's first start point, turns it toward the look
 * target and sets the play mode to Tutorial. It also gives the player the first spline with two
 * iterators and sets the flag to go to the next wave.
 */
using UnityEngine;

public class CSTutorialStageManager : MonoBehaviour {

	protected static CSTutorialStageManager s_Instance;
	public  static CSTutorialStageManager Instance
	{
		get
		{
			// Reading Instance before one exists creates a new object. AddComponent runs Awake at
			// once, which sets s_Instance, so the getter returns the new component.
			if(s_Instance == null)
			{
				GameObject Obj = new GameObject("CSTutorialStageManager");
				Obj.AddComponent<CSTutorialStageManager>();

				Debug.Log("add GameObject");
			}
			return s_Instance;
		}
	}
	private void OnDestroy()
	{
		s_Instance = null;
	}
	void Awake()
	{
		s_Instance = this;
	}

	void Start()
	{
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("ZFC_scene01_T" , "SceneTutorial" , true , LoadingSceneCallBack);
	}

	private GameObject m_NowFloorObj = null;
	
	private void LoadingSceneCallBack(GameObject _Panel)
	{
		m_NowFloorObj = _Panel;
		string RoleID = CSPlayerData.Instance.Role;
		
		CSRole roleData = CSRoleManager.Instance.GetDataByID(RoleID);
		
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync(roleData.m_ModelName , "character" , 
		                                                 true , LoadingCharacterCallBack);
	}
	
	private void LoadingCharacterCallBack(GameObject _Panel)
	{
		GameObject PlayerObj = _Panel;
		
		CSPlayerControllerScript playerScript = PlayerObj.GetComponent<CSPlayerControllerScript>();
		
		CSTutorialFloorSystemScript floorScript = m_NowFloorObj.GetComponent<CSTutorialFloorSystemScript>();
		
		Vector3 startPos = floorScript.m_UniSplineInformation[0].m_StartDoorPointDummy.transform.position;
		// Lifts the player 0.1 units above the start dummy.
		startPos.y += 0.1f;
		
		PlayerObj.transform.position = startPos;
		
		PlayerObj.transform.LookAt(floorScript.m_UniSplineInformation[0].m_PlayerAtStartPointLookObj.transform.position);
		
		playerScript.m_NowPlayMode = "Tutorial";
		
		playerScript.m_spline = floorScript.m_UniSplineInformation[0].m_UniSpline;
		// Both iterators walk the same spline and are set to its transform, so they use that
		// object's placement in the scene.
		playerScript.m_iter   = playerScript.m_spline.Spline.GetIterator();
		playerScript.m_iter.SetTransform(playerScript.m_spline.transform);
		
		playerScript.m_Targetiter = playerScript.m_spline.Spline.GetIterator();
		playerScript.m_Targetiter.SetTransform(playerScript.m_spline.transform);

		CSPlayerControllerScript.Instance.m_BeginGoToNextWave = true;
	}

	public void Tutorial_One_Start()
	{

	}

	void Update()
	{

	}
}
