using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks bundles by URL in two stages: in-flight requests, then loaded bundles. A finished
/// download is moved from the first dictionary to the second, so a URL sits in at most one of them.
/// </summary>
public class AssetBundleDownloader : IDisposable {

	private Dictionary<string, WWW> wwwDownloading { get; set; } //downloaded www
	private Dictionary<string, AssetBundle> assetBundlesCache { get; set; } //loaded bundle
	
	/// <summary>
	/// Initializes a new instance of the <see cref="AssetBundleDownloader"/> class.
	/// </summary>
	public AssetBundleDownloader() {
		wwwDownloading = new Dictionary<string, WWW>();
		assetBundlesCache = new Dictionary<string, AssetBundle>();
	}
	
	/// <summary>
	/// Runs only if Dispose was never called, because Dispose suppresses finalization.
	/// </summary>
	~AssetBundleDownloader() {
		ReleaseBundleCache();
	}
	
	public void Dispose() {
		//dereference assetBundle
		ReleaseBundleCache();
		// Unload(false) keeps objects already loaded from bundles. This call then frees those no
		// longer referenced.
		Resources.UnloadUnusedAssets();
		GC.Collect();

		// The cache is already released, so the finalizer must not run it again.
		GC.SuppressFinalize(this);
	}
	
	/// <summary>
	/// Determines whether cache is ready.
	/// </summary>
	/// <returns><c>true</c> if iss cache ready; otherwise, <c>false</c>.</returns>
	public bool IsCachingReady() {
		return Caching.enabled && Caching.ready;
	}
	
	/// <summary>
	/// Releases all loaded assetBundles.
	/// </summary>
	public void ReleaseBundleCache() {
		foreach(KeyValuePair<string, AssetBundle> tempPair in assetBundlesCache)
		{
			tempPair.Value.Unload(false);
		}
		assetBundlesCache.Clear();
		
		foreach(KeyValuePair<string, WWW> tempPair in wwwDownloading)
		{
			WWW tempWWW = tempPair.Value;
			
			// A request still in flight (or failed) has no bundle to unload.
			if(tempWWW.isDone && tempWWW.assetBundle != null)
				tempWWW.assetBundle.Unload(false); //include instantiated Object
			
			tempWWW.Dispose();
		}
		wwwDownloading.Clear();
		
		Debug.Log ("AssetBundleDownloader release bundle cache!");
	}
	
	/// <summary>
	/// Releases the bundle.
	/// </summary>
	/// <param name="bundleURL">Bundle URL.</param>
	public void ReleaseBundle(string bundleURL) {
		if(assetBundlesCache.ContainsKey(bundleURL)) {
			assetBundlesCache[bundleURL].Unload(false);
			assetBundlesCache.Remove(bundleURL);
		}
		if(wwwDownloading.ContainsKey(bundleURL)) {
			if(wwwDownloading[bundleURL].isDone && wwwDownloading[bundleURL].assetBundle != null)
				wwwDownloading[bundleURL].assetBundle.Unload(false);
			wwwDownloading[bundleURL].Dispose();
			wwwDownloading.Remove(bundleURL);
		}
	}
	
	//-- Use on Canvas --//
	public int LoadAssetBundle(string bundleURL, int version, out AssetBundle assetBundle, out float progress) {
		if(assetBundlesCache.ContainsKey(bundleURL)) {
			assetBundle = assetBundlesCache[bundleURL];
			progress = 1f;
			return 1;
		} 
		else {
			if(!wwwDownloading.ContainsKey(bundleURL)) {
				Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loading...");
				wwwDownloading.Add(bundleURL, WWW.LoadFromCacheOrDownload(bundleURL, version));
			}
			assetBundle = null;
			progress = wwwDownloading[bundleURL].progress;
			
			if(wwwDownloading[bundleURL].isDone) {
				if(wwwDownloading[bundleURL].error != null) {
					Debug.LogError(wwwDownloading[bundleURL].error);
					wwwDownloading[bundleURL].Dispose();
					// Dropping the failed request lets the next call start a fresh download.
					wwwDownloading.Remove(bundleURL);
					
					return -1;
				}

				assetBundle = wwwDownloading[bundleURL].assetBundle;
				
				assetBundlesCache.Add(bundleURL, assetBundle);
				
				wwwDownloading[bundleURL].Dispose();
				wwwDownloading.Remove(bundleURL);

				Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loaded!");

				return 1;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Loads the asset bundle.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="bundleURL">Bundle URL.</param>
	/// <param name="version">Version.</param>
	/// <param name="onLoaded">On loaded.</param>
	public IEnumerator LoadAssetBundle(string bundleURL, int version, Action<AssetBundle> onLoaded) {
		if(!assetBundlesCache.ContainsKey(bundleURL)) {
			//if in downloading, wait it finished
			//else, download bundle
			
			if(wwwDownloading.ContainsKey(bundleURL)) {
				// Another caller is already downloading this URL. Its entry leaves wwwDownloading
				// on success or failure, and the cache then tells which one happened.
				while(wwwDownloading.ContainsKey(bundleURL)) {
					yield return null;
				}
				
				if(onLoaded != null) {
					if(assetBundlesCache.ContainsKey(bundleURL)) {
						onLoaded(assetBundlesCache[bundleURL]);
					} else {
						// The other download failed.
						onLoaded(null);
					}
				}
				
				yield break;
			}
			
			Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loading...");
			wwwDownloading[bundleURL] = WWW.LoadFromCacheOrDownload(bundleURL, version);
			
			yield return wwwDownloading[bundleURL];
			
			if(wwwDownloading[bundleURL].error != null) {
				Debug.LogError(wwwDownloading[bundleURL].error);
				wwwDownloading[bundleURL].Dispose();
				wwwDownloading.Remove(bundleURL);
				
				if(onLoaded != null) {
					onLoaded(null);
				}
				yield break;
			} 

			Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loaded!");

			assetBundlesCache.Add(bundleURL, wwwDownloading[bundleURL].assetBundle);
			
			wwwDownloading[bundleURL].Dispose();
			wwwDownloading.Remove(bundleURL);
		} 
		
		//bundle cache
		if(onLoaded != null) {
			// Reached both on a cache hit and after a download in this call succeeded.
			onLoaded(assetBundlesCache[bundleURL]);
		}
	}
	
	/// <summary>
	/// PreLoads the asset bundle to local cache.
	/// </summary>
	/// <returns>The asset bundle.</returns>
	/// <param name="bundleURL">Bundle URL.</param>
	/// <param name="version">Version.</param>
	/// <param name="onWaiting">On waiting.</param>
	public IEnumerator PreLoadAssetBundle(string bundleURL, int version, Action<int, float> onWaiting) {
		// Only fills Unity's download cache for this URL and version. The bundle is not kept, and
		// the request is disposed when the using block ends.
		using(WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version)) {
			Debug.Log ("AssetBundle["+bundleURL+"(VER."+version+")] loading...");
			
			while(!downloader.isDone) {
				if(onWaiting != null) {
					onWaiting(0, downloader.progress);
				}
				yield return null;
			}
			
			if(downloader.error != null) {
				Debug.LogError(downloader.error);
				if(onWaiting != null) {
					onWaiting(-1, downloader.progress);
				}
				yield break;
			} 

			Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loaded!");
			if(onWaiting != null) {
				// Progress calls pass 0, errors pass -1, and only success passes 1.
				onWaiting(1, 1);
			}
		}
	}

	/// <summary>
	/// Loads the asset bundle no cache.
	/// </summary>
	/// <returns>The asset bundle no cache.</returns>
	/// <param name="bundleURL">Bundle URL.</param>
	/// <param name="version">Version.</param>
	/// <param name="onWaiting">On waiting.</param>
	public IEnumerator LoadAssetBundleNoCache(string bundleURL, int version, Action<int, float, AssetBundle> onWaiting) {
		// The bundle is stored in neither dictionary, so the caller owns it and must unload it.
		using(WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version)) {
			Debug.Log ("AssetBundle["+bundleURL+"(VER."+version+")] loading...");
			
			while(!downloader.isDone) {
				if(onWaiting != null) {
					onWaiting(0, downloader.progress, null);
				}
				yield return null;
			}
			
			if(downloader.error != null) {
				Debug.LogError(downloader.error);
				
				if(onWaiting != null) {
					onWaiting(-1, downloader.progress, null);
				}
				
				yield break;
			} 

			Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loaded!");
			
			if(onWaiting != null) {
				onWaiting(1, 1, downloader.assetBundle);
			}
		}
	}

	/// <summary>
	/// Loads the asset bundle no cache.
	/// </summary>
	/// <returns>The asset bundle no cache.</returns>
	/// <param name="bundleURL">Bundle URL.</param>
	/// <param name="version">Version.</param>
	/// <param name="onLoaded">On loaded.</param>
	public IEnumerator LoadAssetBundleNoCache(string bundleURL, int version, Action<AssetBundle> onLoaded) {
		using(WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version)) {
			Debug.Log ("AssetBundle["+bundleURL+"(VER."+version+")] loading...");
			
			yield return downloader;
			
			if(downloader.error != null) {
				Debug.LogError(downloader.error);
				
				if(onLoaded != null) {
					onLoaded(null);
				}
				yield break;
			} 

			Debug.Log("AssetBundle["+bundleURL+"(VER."+version+")] loaded!");
			
			if(onLoaded != null) {
				onLoaded(downloader.assetBundle);
			}
		}
	}
}
