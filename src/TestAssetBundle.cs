/*
 * Drives AssetLoader from a test GUI: Start loads the index from the inspector settings, and the
 * buttons unlock in order. Preloading is offered once the index is ready, and scene and sprite
 * loading only after a preload has reported success.
 */
using UnityEngine;

public class TestAssetBundle : MonoBehaviour {

	bool m_preload = false;
	
	// Use this for initialization
	void Start () {
		AssetLoader.instance.Initialize();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI() {
		
		GUILayout.Space(10);
		
		// The GUI.enabled value set here stays in force for both buttons below.
		GUI.enabled = AssetLoader.instance.isReady && !m_preload;
		if(GUILayout.Button("Load bundles to local")) {
			AssetLoader.instance.LoadAssetBundlesToLocal(OnLoadBundlesToLocalFinished);
		}
		
		GUI.enabled = AssetLoader.instance.isReady && m_preload;
		if(GUILayout.Button("Load scene")) {
			AssetLoader.instance.AsyncLoadScene("test1", WaitToLoadScene);
		}
		
		if(GUILayout.Button("Load Sprite")) {
			AssetLoader.instance.AsyncLoadAsset("dudley-bg", OnAssetLoaded);
		}
	}
	
	void OnLoadBundlesToLocalFinished(int result, float progress) {
		Debug.Log("Load bundles to local: " + progress*100 + "%");
		// Progress calls arrive with result 0, so m_preload turns true only on the final (1, 1)
		// report.
		m_preload = (result == 1);
	}
	
	void WaitToLoadScene(int result, float progress) {
		Debug.Log("result: " + result + " progress: " + progress * 100 + "%");
	}
	
	void OnAssetLoaded(Object asset) {
		GameObject cube = GameObject.CreatePrimitive (PrimitiveType.Quad);
		cube.transform.position = Vector3.up;
		// A missing or non-texture asset becomes a null texture through the as cast.
		cube.renderer.material.mainTexture = asset as Texture;
	}
}
