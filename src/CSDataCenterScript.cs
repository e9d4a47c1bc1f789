/*
 * Loads prefabs from a Resources folder by name and optional subfolder, and can place an instance
 * of one in the scene. Failed loads are logged and return null, so callers must check the result.
 */
using LitJson;
using UnityEngine;

public class CSDataCenterScript : MonoBehaviour {
    protected static CSDataCenterScript s_Instance = null;


    public static CSDataCenterScript Instance {
        get {
            if (s_Instance == null) {
                Debug.LogError("You Must Add This Script To GameObject");
            }
            return s_Instance;
        }
    }

    public void Awake() {
        // There is no duplicate check, so the most recent instance to awake replaces any earlier
        // one.
        s_Instance = this;
    }

    /// <summary>
    /// 讀取Prefab檔案
    /// </summary>
    /// <param name="name">檔名</param>
    public GameObject LoadPrefab(string name, string folder = "") {
        if (string.IsNullOrEmpty(name)) {
            Debug.Log("Don't have any file name");
            return null;
        }

        GameObject t_GameObject = null;

        if (t_GameObject == null) {
            string t_Path = string.Empty;
            // For example, name "Enemy" with folder "Units" gives "Units/Enemy", and an empty
            // folder gives just "Enemy", a path relative to a Resources folder.
            if (string.IsNullOrEmpty(folder)) {
                t_Path = name;
            }
            else {
                t_Path = folder + "/" + name;
            }
            // Resources.Load returns null if the path is missing or the asset is not a GameObject.
            t_GameObject = Resources.Load(t_Path, typeof(GameObject)) as GameObject;
        }

        if (t_GameObject == null) {
            Debug.Log("Can not load prefab data : " + folder, t_GameObject);
        }
        return t_GameObject;
    }

    /// <summary>
    /// 透過讀資料夾/名字來Instantiate Prefab
    /// </summary>
    /// <param name="name">檔名</param>
    /// <param name="folder">資源夾</param>
    public GameObject LoadAndInstantiatePrefab(string name, string folder) {
        // Passing "" as folder loads by name alone, as with LoadPrefab's default.
        GameObject t_LoadPrefab = LoadPrefab(name, folder);

        if (t_LoadPrefab == null) {
            Debug.Log("Can not instance GameObject : " + folder + name, t_LoadPrefab);
            return null;
        }

        // The new object is placed at the world origin with no rotation, so callers must
        // reposition it.
        GameObject t_Object = Instantiate(t_LoadPrefab, Vector3.zero, Quaternion.identity) as GameObject;

        Debug.Log("Instance GameObject : " + folder + "/" + name, t_Object);
        t_LoadPrefab = null;
        return t_Object; 
    }
}
