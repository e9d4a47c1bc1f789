/*
 * Loads game assets by name from remote asset bundles, using an index it downloads first.
 * Initialize fetches a list file whose lines name per-bundle database files, and each one is
 * parsed into a bundle name, a version and the asset names that bundle holds. The result becomes
 * the shared index that isReady reports. Lookups then map an asset name to its bundle, build the
 * bundle URL from the host URL, and ask the single AssetBundleDownloader for it, either through
 * callback coroutines or by polling LoadAsset each frame. Loaded assets can also be kept in a
 * cache keyed by name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetLoader : MonoBehaviour {
	
	public static AssetLoader instance { get; private set; }
	
	//-- Download Setting --//
	public string m_downloadHostURL;
	public string m_databaseListFile;
	public int assetBundleVersion { get; set; }
	
	private AssetBundleDownloader downloader { get; set; }

	//-- Database --//
	private Dictionary<string, AssetList> assetDatabase { get; set; }
	/// <summary>
	/// Index entry for one bundle: the version handed to the download cache, and its asset names
	/// stored without folder or extension, which is the form every lookup matches against.
	/// </summary>
	public class AssetList {
		public int version { get; set; }
		public HashSet<string> assetNameSet { get; set; }
	}
	//-- Self Cache List --//
	private Dictionary<string, UnityEngine.Object> assetCache { get; set; }

	public bool m_useCache = false;
	public bool m_useResource = false;

	/// <summary>
	/// True only after LoadAllDatabase has parsed at least one bundle; it turns false again while a
	/// reload is running.
	/// </summary>
	public bool isReady {
		get {return (assetDatabase != null);}
	}
	
	public bool m_debug = true;
	
	void Awake() {
		if(instance != null) {
			// Destroy(this) removes only this component, so the first instance stays the shared
			// one.
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(this);
		
		instance = this;
		
		downloader = new AssetBundleDownloader();
		assetCache = new Dictionary<string, UnityEngine.Object>();

		char folder = Path.AltDirectorySeparatorChar;
		
		if(!string.IsNullOrEmpty(m_downloadHostURL)) {
			folder = m_downloadHostURL[m_downloadHostURL.Length - 1];
		}
		
		m_downloadHostURL += "Android" + folder;
	}
	
	void OnDestroy() {
		ClearAssetCache();
		
		downloader.Dispose();
		downloader = null;
	}

	public void Initialize() {
		if (string.IsNullOrEmpty (m_downloadHostURL) || string.IsNullOrEmpty (m_databaseListFile)) {
			return;
		}

		StartCoroutine (LoadAllDatabase (m_downloadHostURL + m_databaseListFile));
	}

	/// <summary>
	/// Both settings are replaced as given, including the host URL that Awake had extended, before
	/// loading starts.
	/// </summary>
	public void Initialize(string downloadHostURL, string databaseListFile) {
		m_downloadHostURL = downloadHostURL;
		m_databaseListFile = databaseListFile;

		Initialize ();
	}

	public void ClearAssetCache() {
		assetCache.Clear();
		Resources.UnloadUnusedAssets();
	}

	public void LoadAssetBundlesToLocal(Action<int, float> onWaiting) {
		StartCoroutine (RoutineLoadAssetBundlesToLocal (onWaiting));
	}

	public void AsyncLoadScene(string sceneName, Action<int, float> onWaiting) {
		string assetName = Path.GetFileNameWithoutExtension(sceneName);
		string bundleName = GetBundleName(assetName);

		if(bundleName == null) {
			if(m_debug)
				Debug.Log(assetName + "'s bundle not find on index!");
			
			if(onWaiting != null) {
				onWaiting(-1, 0);
			}
			return;
		}
		
		int version = assetDatabase[bundleName].version;
		
		string bundleURL = m_downloadHostURL + bundleName;
		
		// The bundle is loaded outside the downloader's cache so RoutineLoadScene can unload it
		// once the scene is active. Download progress fills the first half of the range, so a
		// download at 0.4 is reported as 0.2.
		StartCoroutine(downloader.LoadAssetBundleNoCache(bundleURL, version, (result, progress, assetBundle) => {
			if(result == -1) {
				if(onWaiting != null) {
					onWaiting(-1, progress*0.5f); //0 ~ 0.5
				}
			} 
			else if(result == 0) {
				if(onWaiting != null) {
					onWaiting(0, progress*0.5f); //0 ~ 0.5
				}
			}
			else {
				StartCoroutine(RoutineLoadScene(assetName, assetBundle, onWaiting));
			}
		}));
	}
	
	public void AsyncLoadAsset(string assetPath, Action<UnityEngine.Object> onLoaded) {
		AsyncLoadAsset<UnityEngine.Object>(assetPath, onLoaded);
	}
	
	/// <summary>
	/// T only chooses the type passed to AssetBundle.Load; the callback still receives a
	/// UnityEngine.Object.
	/// </summary>
	public void AsyncLoadAsset<T>(string assetPath, Action<UnityEngine.Object> onLoaded) {
		
		string assetName = Path.GetFileNameWithoutExtension(assetPath);
		
		// Cache hits return before the index is consulted, so they work even when isReady is
		// false.
		if(assetCache.ContainsKey(assetName)) {
			if(onLoaded != null) {
				onLoaded(assetCache[assetName]);
			}
			return;
		}
		
		string bundleName = GetBundleName(assetName);

		if(bundleName == null) {
			if(m_debug) 
				Debug.Log( assetName + "'s bundle not find on index!" );
			
			if(onLoaded != null) {
				onLoaded(null);
			}
			return;
		}
		
		int version = assetDatabase[bundleName].version;
		
		string bundleURL = m_downloadHostURL + bundleName;
		
		// This downloader overload keeps the bundle in its cache, so later assets from the same
		// bundle skip the download, and a second request for the same URL waits for the first one.
		StartCoroutine(downloader.LoadAssetBundle(bundleURL, version, (assetBundle) => {
			if(assetBundle != null) {
				UnityEngine.Object asset = assetBundle.Load(assetName, typeof(T));
				
				if(asset != null) {
					if(m_debug) 
						Debug.Log ( asset.name + "(" + asset.GetType() + ") loaded!");
					
					if(m_useCache) {
						// Another load of the same asset may have finished first.
						assetCache[assetName] = asset;
					}
				}
				
				if(onLoaded != null) {
					onLoaded(asset);
				}
			} 
			else {
				if(onLoaded != null) {
					onLoaded(null);
				}
			}
		}));
	}
	
	/// <summary>
	/// Scans every bundle's name set and returns null when the index is not loaded or no set holds
	/// the name. If two bundles list the same name, dictionary order decides which one is returned.
	/// </summary>
	public string GetBundleName(string assetName) {
		if(assetDatabase != null) {
			foreach(KeyValuePair<string, AssetList> tempPair in assetDatabase) {
				if(tempPair.Value.assetNameSet.Contains(assetName)) {
					return tempPair.Key;
				}
			}
		}

		return null;
	}
	
	/// <summary>
	/// bundleName must be an index key, because the version is read from the index directly. After
	/// LoadAll the bundle is released with Unload(false), so the loaded objects survive, but a
	/// later call loads the bundle again.
	/// </summary>
	public void LoadAllAssets(string bundleName, Action<UnityEngine.Object[]> onLoaded) {
		string bundleURL = m_downloadHostURL + bundleName;
		int version = assetDatabase[bundleName].version;

		StartCoroutine(downloader.LoadAssetBundle(bundleURL, version, (assetBundle) => {
			UnityEngine.Object[] assets = null;

			if(assetBundle != null) {
				assets = assetBundle.LoadAll();
				downloader.ReleaseBundle(bundleURL);
			}
			
			if(onLoaded != null) {
				onLoaded(assets);
			}
		}));
	}
	
	/// <summary>
	/// Loads the asset.
	/// </summary>
	/// <returns>The asset.</returns>
	/// <param name="assetPath">Asset path.</param>
	/// <param name="asset">Asset.</param>
	public int LoadAsset(string assetPath, out UnityEngine.Object asset) {
		return LoadAsset<UnityEngine.Object>(assetPath, out asset);
	}
	/// <summary>
	/// Polling form: returns 1 with the asset, 0 while the bundle is still downloading, and -1 for
	/// a missing index entry, a failed download or a missing asset. The first call starts the
	/// download, and callers repeat the call, for example once a frame, until it stops returning 0.
	/// </summary>
	public int LoadAsset<T>(string assetPath, out UnityEngine.Object asset) {

		// Resource mode skips both the index and the cache and loads by the full path.
		if(m_useResource) {
			asset = LoadAssetFromResource<T>(assetPath);
			return 1;
		}

		string assetName = Path.GetFileNameWithoutExtension(assetPath);

		if(assetCache.ContainsKey(assetName)) {
			asset = assetCache[assetName];
			return 1;
		}
		
		asset = null;
		
		string bundleName = GetBundleName(assetName);
		
		if(bundleName == null) {
			if(m_debug) 
				Debug.Log(assetName + "'s bundle not find on index!");
			
			return -1;
		}
		
		string bundleURL = m_downloadHostURL + bundleName;

		AssetBundle assetBundle = null;
		float progress = 0;
		int result = downloader.LoadAssetBundle(bundleURL, assetDatabase[bundleName].version, out assetBundle, out progress);		
		
		switch(result) {
		case 0:
			if(m_debug) 
				Debug.Log("bundle("+bundleName+") has not loaded yet.");
			
			return 0;
		case -1:
			if(m_debug) 
				Debug.Log("bundle("+bundleName+") loaded fail.");
			
			return -1;
		}

		// Reached only with result 1, where the downloader has already stored the bundle in its
		// cache.
		asset = assetBundle.Load(assetName, typeof(T));
		
		if(asset == null) {
			if(m_debug) 
				Debug.Log(assetPath + " not exist!");
			
			return -1;
		}
		
		if(m_useCache) {
			assetCache.Add(assetName, asset);
		}

		return 1;
	}
	
	private UnityEngine.Object LoadAssetFromResource<T>(string assetPath) {

		UnityEngine.Object asset = Resources.LoadAssetAtPath(assetPath, typeof(T));
		
		if(asset == null) {
			if(m_debug) 
				Debug.Log(assetPath + " not exist!");
		}
		
		return asset;
	}

	/// <summary>
	/// Downloads every indexed bundle into the local cache, one after another. Overall progress is
	/// (finished + current) / total: with 4 bundles, 2 finished and the current one at 0.5, it
	/// reports 0.625. A failed bundle does not add to the count and the loop moves on, and the
	/// final (1, 1) is sent either way.
	/// </summary>
	private IEnumerator RoutineLoadAssetBundlesToLocal(Action<int, float> onWaiting) {
		float count = 0;
		foreach(KeyValuePair<string, AssetList> tempPair in assetDatabase) {
			string bundleURL = m_downloadHostURL + tempPair.Key;
			int version = tempPair.Value.version;
			
			yield return StartCoroutine(downloader.PreLoadAssetBundle(bundleURL, version, (result, progress) => {
				if(onWaiting != null) {
					onWaiting(0, (count + progress) / assetDatabase.Count);
					
					if(result == 1) {
						count ++;
					}
				}
			}));
		}
		
		if(onWaiting != null) {
			onWaiting(1, 1);
		}
	}

	private IEnumerator RoutineLoadScene(string sceneName, AssetBundle assetBundle, Action<int, float> onWaiting) {
		// Activation is held back, so the load stops at 0.9 while the scene stays inactive.
		// Progress fills the second half of the range, so ao.progress 0.4 is reported as 0.7.
		AsyncOperation ao = Application.LoadLevelAsync(sceneName);
		ao.allowSceneActivation = false;
		
		while(ao.progress < 0.9f) {
			if(onWaiting != null) {
				onWaiting(0, 0.5f + ao.progress*0.5f); //0.5 ~ 0.9
			}
			yield return null;
		}
		
		//can active scene
		if(onWaiting != null) {
			onWaiting(1, 1);
		}
		
		// Waiting one frame lets callers react to the (1, 1) report before the scene switches.
		// Unload(false) then frees the bundle but keeps the objects the scene uses.
		yield return null;
		
		//next frame
		ao.allowSceneActivation = true;
		assetBundle.Unload(false);
	}

	private IEnumerator LoadAllDatabase(string databaseListFile) {
		
		// Clearing the index first keeps isReady false for the whole reload, and it stays false if
		// no database yields a bundle.
		assetDatabase = null; //start load
		
		string[] lines = null;
		
		char[] separatorCRLF = {'\n', '\r'};
		char[] separatorTab = {'\t'};
		
		using (WWW www = new WWW (databaseListFile)) {
			if(m_debug)
				Debug.Log (databaseListFile + " Loading...");
			
			yield return www;
			
			if(www.error != null) {
				if(m_debug)
					Debug.Log ("Load (" + databaseListFile + ") failed!\n" + www.error);
				
				yield break;
			}
			
			if(www.text == null) {
				if(m_debug)
					Debug.Log(databaseListFile + "'s content is empty!");
				
				yield break;
			}
			
			lines = www.text.Split(separatorCRLF, System.StringSplitOptions.RemoveEmptyEntries);
			
			if(m_debug)
				Debug.Log (databaseListFile + " load completed!");
		}
		
		Dictionary<string, AssetList> tempAssetDatabase = new Dictionary<string, AssetList>();

		//-- line 0 is "List(root)" --//		
		for(int i = 1; i < lines.Length; ++i) {
			
			// The first tab field names a bundle database file relative to the host URL. The
			// databases load one at a time into a shared temporary dictionary.
			string[] fields = lines[i].Split(separatorTab);
			
			//Load bundleDatabase
			yield return StartCoroutine(
				LoadDatabase(m_downloadHostURL + fields[0], tempAssetDatabase));
		}

		// The index is assigned only after every database has been read, and only when at least
		// one bundle was found.
		if(tempAssetDatabase.Count > 0) {
			assetDatabase = tempAssetDatabase;

			if(m_debug)
				Debug.Log("AssetLoader initialized!");
		}
	}
	
	//BundleDatabase
	private IEnumerator LoadDatabase(string bundleDatabaseFile, Dictionary<string, AssetList> tempAssetDatabase) {

		char[] separatorCRLF = {'\n', '\r'};
		char[] separatorTab = {'\t'};

		string[] lines = null;
		
		using (WWW download = new WWW (bundleDatabaseFile)) {
			if(m_debug) 
				Debug.Log ( bundleDatabaseFile + " Loading...");
			
			yield return download;
			
			if(download.error != null) {
				if(m_debug)
					Debug.Log("Load (" + bundleDatabaseFile + ") failed!\n" + download.error);
				
				yield break;
			}
			
			if(download.text == null) {
				if(m_debug)
					Debug.Log( bundleDatabaseFile + "'s content is empty!" );
				
				yield break;
			}
			
			lines = download.text.Split(separatorCRLF, System.StringSplitOptions.RemoveEmptyEntries);

			if(m_debug) 
				Debug.Log ( bundleDatabaseFile + " load completed!");
		}
		
		string bundleName = null;
		int version = 0;
		
		HashSet<string> assetNameSet = new HashSet<string>();
		
		// The first line is skipped. Each later line is keyword, tab, value, and the keyword is
		// matched by substring, so one line can hit several branches. For example
		// "asset\tTextures/dudley-bg.png" adds "dudley-bg", and a later bundle or version line
		// overwrites an earlier one.
		for(int i = 1; i < lines.Length; i ++) {
			
			string[] fields = lines[i].Split(separatorTab);
			
			if(fields[0].Contains("bundle")) {
				bundleName = fields[1];
			}

			if(fields[0].Contains("version")) {
				version = int.Parse(fields[1]);
			}
			
			if(fields[0].Contains("asset") || fields[0].Contains("scene")) {
				string tempName = Path.GetFileNameWithoutExtension(fields[1]);
				assetNameSet.Add( tempName );
			}
		}

		// A file with no bundle line adds nothing, and its asset names are dropped.
		if(!string.IsNullOrEmpty(bundleName)) {
			tempAssetDatabase.Add(bundleName, new AssetList(){ version = version, assetNameSet = assetNameSet } );
		}
	}
}
