/*
 * Merges the meshes under this object at startup into one mesh per shared material, then removes
 * the originals and tidies the hierarchy. Start runs the steps in a fixed order. CombieMesh
 * disables each renderer it merges, and DestroyUnnecessaryMesh treats disabled renderers as merged
 * and removes them. RemoveCollider then strips physics, animation and shadows, DestroyEmpty
 * deletes branches with no visible renderer left, and SetReceiveShadow turns shadow receiving back
 * on for road-like materials. The disabled state of renderers is what passes between these steps,
 * so changing what gets disabled changes what gets destroyed.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Childhood/Combine Children")]
public class CSCombineChildren : MonoBehaviour 
{			//將相連網格組合在一起
	/// <summary>
	/// An object is left out of combining when it, or any of its ancestors, is on one of these
	/// layers.
	/// </summary>
	public int[] m_IsNotCombieLayer;
    public bool m_IsGenerateTriangleStrips = true;
    public bool m_IsStartBuild = true;
    public bool m_IsDestroyUnnecessaryMesh = true;

    /// <summary>
    /// Static, so it is shared by every instance: only the first instance to reach Update runs the
    /// second DestroyEmpty pass, and after that no instance runs it.
    /// </summary>
    protected static bool s_IsFirst = true;

    /// <summary>
    /// Recursively removes Collider, legacy Animation and Animator components from this node and
    /// every descendant. It also turns off casting and receiving shadows on each MeshRenderer, so
    /// SetReceiveShadow must run after it.
    /// </summary>
    void RemoveCollider(Transform node)
    {
        Animator rAnimator = node.GetComponent<Animator>();
        MeshRenderer rMesh = node.GetComponent<MeshRenderer>();

        if (node.collider != null)
        {
            Destroy(node.collider);
        }
        if (node.animation != null)
        {
            Destroy(node.animation);
        }
        if (rAnimator != null)
        {
            Destroy(rAnimator);
        }
        if (rMesh != null)
        {
            rMesh.castShadows = false;
            rMesh.receiveShadows = false;
        }
        foreach (Transform item in node)
        {
            RemoveCollider(item);
        }

    }

    void DestroyEmpty(Transform node)
    {
        // Children are handled before their parent. Destroy only takes effect later in the frame,
        // so children queued here still count in the parent's renderer check below.
        foreach (Transform item in node)
        {
            DestroyEmpty(item);
        }
        CSCombineChildren rCombine = node.GetComponent<CSCombineChildren>();
        // Every descendant without CSCombineChildren, other than "Combined mesh" objects and those
        // holding a mesh still shown (one left out of the combining), is destroyed; the root
        // running this survives.
        if (rCombine == null && !node.name.Equals("Combined mesh") && !System.Array.Exists(node.gameObject.GetComponentsInChildren<Renderer>(), r => r.enabled))
        {
            Destroy(node.gameObject);
        }
    }

    void Start()
    {
        if (m_IsStartBuild)
        {
            CombieMesh();
        }
        if (m_IsDestroyUnnecessaryMesh)
        {
            DestroyUnnecessaryMesh();
        }
        RemoveCollider(transform);
        // Objects queued by DestroyUnnecessaryMesh are not destroyed yet, so this pass still sees
        // them.
        DestroyEmpty(transform);
        // Runs after RemoveCollider has turned receiveShadows off everywhere, so only the matching
        // materials below end up receiving shadows.
        SetReceiveShadow(this.transform);
    }

    void SetReceiveShadow(Transform node)
    {
        foreach (Transform item in node)
        {
            SetReceiveShadow(item);
        }
        // Reading renderer.material gives the renderer its own material instance, whose name
        // carries an added suffix; Contains still matches it.
        if (node.renderer)
        {
            //sugar.ATs_C03_SugarCandy.ATs_B01_TRackTablePuzzle.Material2_6
            if (node.renderer.material.name.Contains("Material2_6") || node.renderer.material.name.Contains("Material2_7")
                || node.renderer.material.name.Contains("Material2_8") ||node.renderer.material.name.Contains("Material2_9")
                || node.renderer.material.name.Contains("roadstrip") || node.renderer.material.name.Contains("road"))
            {
                node.renderer.receiveShadows = true;
            }
        }
    }

    void Update()
    {
        if (s_IsFirst)
        {
            DestroyEmpty(transform);
            s_IsFirst = false;
        }
    }
	
	/// <summary>
	/// Returns false for null, for names containing "SlidePipe", and when the object or any
	/// ancestor has an excluded layer or a legacy Animation with at least one clip. The walk goes
	/// all the way to the scene root and does not stop at this component's object.
	/// </summary>
	bool IsCombieMesh(Transform obj)
	{
        if (obj == null) { return false; }
        if (obj.name.Contains("SlidePipe")) { return false; }
		Transform parent = obj;  
		while(true)
		{
			if(parent==null)
				break;
			foreach(int Layer in m_IsNotCombieLayer)
			{
				if(parent.gameObject.layer == Layer) 
					return false;
			}
			if(parent.animation!=null && parent.animation.GetClipCount()>0)
				return false;
			parent = parent.parent;
		}	
		return true;
	}

    /// <summary>
    /// Gathers the active MeshFilters under this object, including its own. Eligible, enabled ones
    /// are grouped by material, one entry per material slot, so a renderer with two materials joins
    /// two groups. Each group becomes one combined mesh.
    /// </summary>
    public void CombieMesh()
    {
			//尋找目前所有含有MeshFilter的GameObject
        Component[] MeshArray = GetComponentsInChildren(typeof(MeshFilter));
			//把parent的transform存起來
        Matrix4x4 MeshTransform = transform.worldToLocalMatrix;
        // Keyed by Material; each value is an ArrayList of MeshInstance entries that will be
        // merged under that material.
        var mMeshHT = new Hashtable();
			//依照含有的MeshFilter做for迴圈。
        for (int i = 0; i < MeshArray.Length; i++)
        {
            MeshFilter rMeshFilter = (MeshFilter)MeshArray[i];
            Renderer MeshRender = MeshArray[i].renderer;
            if (!IsCombieMesh(rMeshFilter.transform))
            { 
                continue;
            }

				//把mesh資訊儲存到CombineInstance裡面
            var rMesh = new CSMeshCombineUtility.MeshInstance();
            rMesh.mesh = rMeshFilter.sharedMesh;
				//先判定MeshRender是否不為null , enabled判定是否開啟。再者則是判定Mesh是否存在，存在便做動
            if (MeshRender != null && MeshRender.enabled && rMesh.mesh != null)
            {
					//把目標的元素（Static開啟含有mesh元件的物件）做矩陣轉換（開啟時大小變更MeshTransform便不為1）
					//而MeshTransform本身開啟並無動過因此為1
					//依照一山不容二虎理論，兩個物件不能再同一個地方，因此透過transform的重置讓目標物件能夠位在同一個點。
                rMesh.transform = MeshTransform * rMeshFilter.transform.localToWorldMatrix;
					//存取目標物件裡面的material,並將此material存入陣列中
                Material[] MaterialArray = MeshRender.sharedMaterials;
                for (int m = 0; m < MaterialArray.Length; m++)
                {
						//rMesh.subMeshIndex指的是第幾個材質
                    rMesh.subMeshIndex = System.Math.Min(m, rMesh.mesh.subMeshCount - 1);
						//用物件材質的index索引mMeshHT是否有東西存在
                    var rMeshlist = (ArrayList)mMeshHT[MaterialArray[m]];
						//假如有,則將MeshInstance物件rMesh加入mMeshHT這個Hashtable Key為MaterialArray[m].Value為CombineInstance
                    if (rMeshlist != null)
                    {
                        rMeshlist.Add(rMesh);
                    }
						//若沒有 則宣告一個ArrayList物件並將此物件rMesh放到ArrayList上
                    else
                    {
                        rMeshlist = new ArrayList();
                        rMeshlist.Add(rMesh);
							//新增目標mMeshHT這個Hashtable Key為material.value為List<CombineInstance>
                        mMeshHT.Add(MaterialArray[m], rMeshlist);
                    }
                }
					//關閉目標物件的Renderer
                MeshRender.enabled = false;

            }
        }
			//針對mMeshHT內裡的值做運用
        foreach (DictionaryEntry Meshlist in mMeshHT)
        {
				//宣告一個Arraylist並將Meshlist這個var轉型為ArrayList物件並將此值存入Arraylist方便運用
            var rMeshlist = (ArrayList)Meshlist.Value;
            var rMesh = (CSMeshCombineUtility.MeshInstance[])rMeshlist.ToArray(typeof(CSMeshCombineUtility.MeshInstance));

            // With only one group, the result replaces this object's own mesh and re-enables its
            // renderer. With several groups, each gets a "Combined mesh" child, which DestroyEmpty
            // keeps by name.
            if (mMeshHT.Count == 1)
            {
					//假如Static上面並不含MeshFilter元件則幫他加入此元件
                if (GetComponent<MeshFilter>() == null)
                {
                    gameObject.AddComponent(typeof(MeshFilter));
                }
					//MeshRenderer 轉型至 Renderer在沒有則自動加入
                if (!GetComponent<MeshRenderer>())
                {
                    gameObject.AddComponent("MeshRenderer");
                }
					//尋找MeshFiler的值並將物件內的mesh更改為CombineInstance的值
                MeshFilter filter = GetComponent<MeshFilter>();
                filter.mesh = CSMeshCombineUtility.Combine(rMesh, m_IsGenerateTriangleStrips);
                renderer.material = (Material)Meshlist.Key;
                renderer.enabled = true;
            }
            else
            {
					//透過code開啟一個GameObject名為Combined mesh
                var go = new GameObject("Combined mesh");
					//設定此物件的父母為這個script物件
                go.transform.parent = transform;
					//重置大小,rotation , position至預設值1,1 0,0,0
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = Vector3.zero;
					//設定此物件為meshfilter並給予物件此元件
                go.AddComponent(typeof(MeshFilter));
                go.AddComponent("MeshRenderer");
					//取得此物件的renderer值，由於code過程中你可以發現go是GameObject，若GameObject物件並沒有unity
					//內建倒入的元件，這樣是無法取得元件裡面的值
					//go.camera是無法運作的，GameObject需要轉換為go.camera的物件方能運作
                go.renderer.material = (Material)Meshlist.Key;
					//找到MeshFilter並將code產生的mesh集合硬加入至此物件裡面
                MeshFilter filter = go.GetComponent<MeshFilter>();
                filter.mesh = CSMeshCombineUtility.Combine(rMesh, m_IsGenerateTriangleStrips);
            }

        }

    }

    /// <summary>
    /// For each MeshFilter with a disabled renderer, climbs to the first object whose parent is
    /// named "Static" and destroys that object together with all of its children. If no such
    /// ancestor exists up to the root, it removes only the MeshFilter and the renderer.
    /// </summary>
    public void DestroyUnnecessaryMesh()
    {
        #region 砍掉沒用的物件
        Component[] MeshArray = GetComponentsInChildren(typeof(MeshFilter));
        for (int i = 0; i < MeshArray.Length; i++)
        {
            MeshFilter rMeshFilter = (MeshFilter)MeshArray[i];
            Renderer MeshRender = MeshArray[i].renderer;
            // Any disabled renderer counts as merged here, including ones disabled before
            // combining; a filter without a renderer was not merged.
            if (MeshRender != null && !MeshRender.enabled)
            {
                Transform parent = MeshRender.transform;
                while (true)
                {
                    if (parent.parent != null)
                    {
                        if (parent.parent.name.Equals("Static"))
                        {
                            Destroy(parent.gameObject);
                            break;
                        }
                        else
                        {
                            parent = parent.parent;
                        }
                    }
                    else
                    {
                        Destroy(rMeshFilter);
                        Destroy(MeshRender);
                        break;
                    }
                }
            }
        }
        #endregion
    }

}
