/*
 * Plays a full-screen movie and, when download is enabled, refreshes a local copy from a web
 * server through chained coroutines. GetWebVersion reads the first line of the remote version
 * file. GetLocalVersion reads the saved version and picks the movie path. CheckVersion downloads
 * only when the remote number is larger. Update holds a requested Play back while a download
 * without errors is unfinished.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CSMovie : MonoBehaviour {
	protected static CSMovie s_Instance;
	public static CSMovie Instance {
        get { return s_Instance; }
    }
	
	public bool download = false;
	public string videoName = "ZFC.mp4";
	private string videoFileLoc;
	
	public string downloadUrl = "http://203.0.113.10/west/";
	
	private string MovieName = "";
	
	private string versionFile = "MovieVersion.txt";
	
    private WWW www;//下載影片
    private WWW www_VersionData;
	private WWW www_Local;
	
	private string Msg = "Message\n";
	
	private string nowVersion;
	private string webVersion;
	private bool playMovie = false;
	
    public  void Awake(){
		s_Instance = this;
		
		MovieName = videoName;
		
		videoFileLoc = Application.persistentDataPath + "/";
		
		if( download == true ){
			www_VersionData = new WWW( downloadUrl + versionFile );
			StartCoroutine( "GetWebVersion" );
		}
		
    }
	
	public void Play(){
		playMovie = true;
	}
	
	
	void Update(){
		
		// A request that reports an error does not block playback, and playMovie stays set until
		// the wait ends.
		if( www != null && www.error == null){
			if( !www.isDone ){
				return;
			}
		}
		
		if( playMovie == true ){
			Msg += "Play " + MovieName + "\n";
			Handheld.PlayFullScreenMovie(MovieName, Color.black, FullScreenMovieControlMode.CancelOnInput); 
			
			playMovie = false;
		}
	}
    
	IEnumerator GetWebVersion(){
		if( www_VersionData.error != null){
			Msg += "www_VersionData error";
			StopAllCoroutines();
			yield return null;
		}
		
		while( !www_VersionData.isDone){
			yield return null;
		}
		
		StopAllCoroutines();
		
		StringReader read = new StringReader( www_VersionData.text ); 
		webVersion = read.ReadLine();
		read.Close();
		
		www_Local = new WWW( "file://" + Application.persistentDataPath + "/" + versionFile );
		StartCoroutine( "GetLocalVersion" );
		
		yield return null;
	}
	
	IEnumerator GetLocalVersion(){
		if( www_Local.error != null ){
			nowVersion = "0";
			
			// With no saved version file, the bare movie name is played and any remote version
			// above 0 triggers a download.
			MovieName = videoName ;
			
			Msg += "www_Local.error\n";
		}else{
			while( !www_Local.isDone ) { yield return null; }
			
			string result = www_Local.text;
			
			string[] words = result.Split(new char[]{'\r','\n'});
			Msg += "www_Local.result " + result + "\n";
			nowVersion = words[0];
			if( nowVersion == string.Empty){
				nowVersion = "0";
			}
			
			// A version of "0" means no copy has been saved, so the bare name is used. Any other
			// value points at the copy under persistentDataPath.
			if(nowVersion == "0"){
				MovieName = videoName;
			}else{
				MovieName = videoFileLoc + videoName;
			}
		}
		
		StopAllCoroutines();
		CheckVersion();
		
		yield return null;
	}
	
	void CheckVersion(){
		// Versions compare as integers: remote 3 over local 2 downloads, while remote 2 over local
		// 2 returns. A non-numeric line makes Convert throw FormatException.
		if( System.Convert.ToInt32(webVersion) <= System.Convert.ToInt32(nowVersion) ){
			return;
		}
		
		www = new WWW( downloadUrl + videoName );
		if( www.error != null )
		{
			Msg += "www.error\n\n";
		}else{
			StartCoroutine( "DownloadMovie" );
		}
	}
	
	void SaveData(){
		string fileName = Application.persistentDataPath + "/" + versionFile;
		
		StreamWriter sw = new StreamWriter( fileName );
		sw.WriteLine( webVersion );
		sw.Close();
		
		Msg += "SaveData " + fileName;
	}
	
    IEnumerator DownloadMovie()
    {	
		while( !www.isDone ) { yield return null; }
		
		if( www.error != null ){
			Msg += "www.error\n\n";
			yield break;
		}
		
		Msg += "SaveMovie " + videoFileLoc + videoName + "\n";
		
		FileStream fs = new FileStream(videoFileLoc + videoName,FileMode.Create);
		fs.Write( www.bytes, 0, www.bytes.Length );
		fs.Close();
		// The new version counts only once its movie is saved, so a failed download is tried again.
		SaveData();
		
		StopAllCoroutines();
		
		yield return null;
    }
}
