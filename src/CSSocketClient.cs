/*
 * Maintains one TCP connection to a game server and exchanges length-prefixed UTF-8 JSON messages
 * with it. ConnectTo starts an asynchronous connect and enables the component, after which Update
 * runs whatever step UpdateMethod holds. ConnectionHandle polls until the connect resolves, then
 * hands over to ReceiveDataHandle, which splits incoming frames and raises OnReceiveData. SendData
 * writes frames directly, and failures reach subscribers through OnError. A timeout, a break or
 * Close nulls the client, stream, reader and writer fields that Connected and SendData test.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Net.Sockets;
using System.IO;
using System.Text;

public class CSSocketClient : MonoBehaviour {
	public static NETWORK_TYPE currentNetworkType = NETWORK_TYPE.NETWORK_3G;

    private event Action m_OnConnected;

    public delegate void HandleAfterConnected();

    public HandleAfterConnected m_HandleAfterConnected;
	// receive's parameters are method name and data object
	private event Action<string, object> m_OnReceiveData;
	private event Action<CSSocketErrorCode, string> m_OnError;
	/// <summary>
	/// Each accessor removes the handler before adding it, so subscribing the same delegate twice
	/// leaves one subscription; the two events below do the same.
	/// </summary>
	public event Action<CSSocketErrorCode, string> OnError {
		add {
			m_OnError -= value;
			m_OnError += value;
		}
		remove {
			m_OnError -= value;
		}
	}
	public event Action<string, object> OnReceiveData {
		add {
			m_OnReceiveData -= value;
			m_OnReceiveData += value;
		}
		remove {
			m_OnReceiveData -= value;
		}
	}
	public event Action OnConnected {
		add {
			m_OnConnected -= value;
			m_OnConnected += value;
		}
		remove {
			m_OnConnected -= value;
		}
	}

	private const int BUFF_SIZE = 8192;

	public enum NETWORK_TYPE
	{
		NETWORK_WIFI,
		NETWORK_3G,
	}
	
	/// <summary>
	/// Records in currentNetworkType whether the route is WiFi or carrier data; with neither it
	/// returns false and leaves currentNetworkType unchanged.
	/// </summary>
	public static bool NetworkAvailable()
	{
		bool networkAvailable = false;
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork)
		{
			networkAvailable = true;
			currentNetworkType = NETWORK_TYPE.NETWORK_3G;
		}
		
		if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaWiFiNetwork)
		{
			networkAvailable = true;
			currentNetworkType = NETWORK_TYPE.NETWORK_WIFI;
		}
		
		return networkAvailable;
	}

	public enum CSSocketErrorCode {
		NETWORK_NOT_AVAILABLE,
		CONNECTED_REFUSED,
		CONNECTED_TIMEOUT,
		SOCKET_BROKEN,
		OTHER_ERROR,
	}

	private static CSSocketClient s_inst;
	public static CSSocketClient Instance {
		get {
			return s_inst;
		}
	}

    [SerializeField]
    private bool m_isSingleton;

	[SerializeField]
	private string m_hostName = "localhost";
	[SerializeField]
	private int m_port = 9090;
	
	/// <summary>
	/// Starts at 0, so Active3G does nothing until more than m_Active3GInterval seconds of play
	/// have passed.
	/// </summary>
	private float m_ActiveTimeStamp;

	protected float m_Timer;

	public Action UpdateMethod;
	public TcpClient m_Client;
	private IAsyncResult _myResult;
	private NetworkStream m_netStream;
	private StreamReader m_streamReader;
	private StreamWriter m_streamWriter;

	/// <summary>
	/// Count of unparsed bytes in m_buffer, which sit at offset 0 whenever a parsing pass ends;
	/// m_buffer2 is the spare swapped in when a partial frame moves to the front.
	/// </summary>
	private int m_readBytes;
	private byte[] m_buffer = new byte[BUFF_SIZE];
	private byte[] m_buffer2 = new byte[BUFF_SIZE];

	private float m_Active3GInterval = 60f;

	public bool Connected()
	{
		return m_Client != null && m_streamWriter != null && m_Client.Connected;
	}

	private bool _debug = true;

	public string HostName
	{
		get
		{
			return m_hostName;
		}
		set
		{
			m_hostName = value;
		}
	}

	public int Port
	{
		get
		{
			return m_port;
		}
		set
		{
			m_port = value;
		}
	}

	public void ConnectTo()
	{
		ConnectTo(m_hostName, m_port);
	}
	
	/// <summary>
	/// Raises NETWORK_NOT_AVAILABLE and creates no client when unreachable. UpdateMethod is set
	/// before enabling because Update calls it without a null check.
	/// </summary>
	public void ConnectTo(string hostName, int port)
	{
		Active3G();
		if (! NetworkAvailable())
		{
			if (m_OnError != null)
			{
				m_OnError(CSSocketErrorCode.NETWORK_NOT_AVAILABLE, "connection is not available.");
			}
			return;
		}
		m_hostName = hostName;
		m_port = port;
		m_Client = new TcpClient();

		Debug.Log ("host "+m_hostName);
		_myResult = m_Client.BeginConnect (m_hostName, m_port, null, null);
		
		Debug.Log("connecting....");
		UpdateMethod = ConnectionHandle;
		enabled = true;
	}

	/// <summary>
	/// A connected socket gets its reader and writer, fires OnConnected and switches to receiving;
	/// a completed connect without a connection counts as a timeout and tears everything down.
	/// Until either happens, nothing changes.
	/// </summary>
	private void ConnectionHandle(){
		Active3G();
		
		if (m_Client.Connected)
		{
			Debug.Log("connected");
			try
			{
				m_netStream = m_Client.GetStream();
				m_streamReader = new StreamReader (m_netStream);
				m_streamWriter = new StreamWriter (m_netStream);
				m_streamWriter.AutoFlush = true;

				if (m_OnConnected != null)
				{
					m_OnConnected();
				}
				UpdateMethod = ReceiveDataHandle;
                if (m_HandleAfterConnected != null)
                {
                    // The after-connect handler is one-shot and is cleared before it runs, so a
                    // handler that sets the next step keeps it.
                    HandleAfterConnected handle = m_HandleAfterConnected;
                    m_HandleAfterConnected = null;
                    handle();
                }
			}
			catch (SocketException e)
			{
				Debug.Log (e.Message);
				Close ();
				enabled = false;
				UpdateMethod = null;
			}
		
		}else if(_myResult.IsCompleted)
		{
			Debug.Log("socket connect time out.");
			if (m_OnError != null)
			{
				m_OnError(CSSocketErrorCode.CONNECTED_TIMEOUT, "socket connect time out.");
			}

			if (m_netStream != null)
			{
				m_streamReader.Close ();
				m_streamWriter.Close ();
				m_netStream.Close ();
			}
			
			if (m_Client != null)
			{
				m_Client.Close ();
			}
			m_streamReader = null;
			m_streamWriter = null;
			m_netStream = null;
			m_Client = null;
			enabled = false;
			UpdateMethod = null;
		}
	}

	/// <summary>
	/// Frames are a 4-byte length header, read big-endian on a little-endian host, then that many
	/// bytes of UTF-8 JSON holding methodName and paramObject. Example: 10 buffered bytes of header
	/// 00 00 00 03, three payload bytes and three bytes of the next header give dataLength 3 and
	/// fullSize 7; the payload is decoded, m_readBytes becomes 3 and idx 7, the loop ends, and the
	/// three bytes move to offset 0.
	/// </summary>
	private void ReceiveDataHandle(){
		if (m_netStream != null && m_netStream.CanRead)
		{
			while(m_netStream.DataAvailable && m_readBytes<BUFF_SIZE)
			{
				int availCount = m_netStream.Read(m_buffer, m_readBytes, BUFF_SIZE-m_readBytes);
				m_readBytes += availCount;
			}

			int idx = 0;
			// Needs more than four buffered bytes, so a header alone is left for a later frame.
			while(m_readBytes>4)
			{
				Array.Reverse(m_buffer, idx, 4);
				int dataLength = BitConverter.ToInt32(m_buffer, idx);
				// A length above 8188 could never fit beside its header, so the connection is
				// dropped instead of waiting forever.
				if (dataLength < 0 || dataLength > BUFF_SIZE - 4)
				{
					Debug.Log("invalid package length: " + dataLength);
					m_readBytes = 0;
					ConnectionBrokenHandle();
					return;
				}
				int fullSize = dataLength+4;

				if (m_readBytes<fullSize)
				{
					// restore the header byte order for the next attempt
					Array.Reverse(m_buffer, idx, 4);
					// A partial frame past offset 0 is copied to the front of the spare buffer and
					// the buffers swap, so later reads append after it.
					if (idx>0)
					{
						//copy to buffer2
						byte[] tmp = m_buffer2;
						Array.Copy(m_buffer, idx, tmp, 0, m_readBytes);
						//change buffer
						m_buffer2 = m_buffer;
						m_buffer = tmp;
					}
					
					break;
				}

				string data = Encoding.UTF8.GetString (m_buffer, idx+4, dataLength);
				m_readBytes-=fullSize;
				idx+=fullSize;

				Debug.Log("receive:"+data);
				Hashtable recvData = (Hashtable)MiniJSON.jsonDecode(data);
				//read pak data
				if (m_OnReceiveData != null)
				{
					m_OnReceiveData(recvData["methodName"].ToString(), recvData["paramObject"]);
				}
			}
			// Up to four bytes of the next header move to offset 0 as well, where the next read
			// appends.
			if (idx>0 && m_readBytes<=4)
			{
				Array.Copy(m_buffer, idx, m_buffer, 0, m_readBytes);
			}
		}
	}
	
	/// <summary>
	/// Returns false with OTHER_ERROR when unconnected. A failed header write starts a reconnect
	/// whose after-connect step is the manager's OnReConnectComplete.
	/// </summary>
	public bool SendData(string methodName) {
		Active3G();
		if (null == m_Client || null == m_streamWriter || null == m_netStream)
		{
			if (m_OnError != null)
			{
				m_OnError(CSSocketErrorCode.OTHER_ERROR, "socket is not establish,[" + methodName + "] fail.");
			}
			return false;
		}
		Hashtable sendData = new Hashtable();
		sendData.Add("methodName", methodName);
		String jsonString = MiniJSON.jsonEncode(sendData);
		if (_debug && Debug.isDebugBuild)
			Debug.Log("send:" + jsonString);
		// A socket that polls readable before a send with nothing to read is closed by the peer: the
		// send is refused as broken (a reply not yet read is no loss).
		if (! m_Client.Client.Poll(0, SelectMode.SelectRead) || m_Client.Available > 0)
        {
		    byte[] data = Encoding.UTF8.GetBytes(jsonString);      
			// The length is the UTF-8 byte count, reversed to match the header order
			// ReceiveDataHandle reads.
			byte[] lengthInfo = BitConverter.GetBytes (data.Length);
			Array.Reverse(lengthInfo);
			try 
            {
                m_netStream.Write(lengthInfo, 0, lengthInfo.Length);
			}
			catch (SocketException)
			{
                m_HandleAfterConnected = CSSocketClientManager.Instance.OnReConnectComplete;
                ConnectTo();
                return false;
			}
            catch(Exception)
            {
                m_HandleAfterConnected = CSSocketClientManager.Instance.OnReConnectComplete;
                ConnectTo();
                return false;
            }
            m_netStream.Write(data, 0, data.Length);
        }
        else
        {
            ConnectionBrokenHandle();
            return false;
        }
        return true;
	}

	/// <summary>
	/// Parameters travel as JSON text nested inside the message; write failures are not caught
	/// here.
	/// </summary>
	public bool SendData(string methodName, string json) {
		Active3G();
		if (null == m_Client || null == m_streamWriter || null == m_netStream)
		{
			if (m_OnError != null)
			{
				m_OnError(CSSocketErrorCode.OTHER_ERROR, "socket is not establish,[" + methodName + "] fail.");
			}
			return false;
		}
		Hashtable sendData = new Hashtable();
		sendData.Add("methodName", methodName);
		sendData.Add("paramObject", json);
		String jsonString = MiniJSON.jsonEncode(sendData);
		if (_debug && Debug.isDebugBuild)
			Debug.Log("send:" + jsonString);

		if (!m_Client.Client.Poll(0, SelectMode.SelectRead) || m_Client.Available > 0)
		{        
			byte[] data = Encoding.UTF8.GetBytes(jsonString);
			byte[] lengthInfo = BitConverter.GetBytes(data.Length);
			Array.Reverse(lengthInfo);
			m_netStream.Write(lengthInfo, 0, lengthInfo.Length);
			m_netStream.Write(data, 0, data.Length);
		}
		else
		{
			ConnectionBrokenHandle();
			return false;
		}
		return true;
	}

	/// <summary>
	/// At most one wake-up request per m_Active3GInterval seconds, however often connect, send and
	/// poll call it.
	/// </summary>
	public void Active3G ()
	{
		if (Time.time - m_ActiveTimeStamp > m_Active3GInterval)
		{
			m_ActiveTimeStamp = Time.time;
			StartCoroutine(wake_up_3g());
		}
	}

	private IEnumerator wake_up_3g()
	{
		// Requests a page on port 8080 of the same host; the response is awaited but not read.
		WWW www = new WWW("http://" + m_hostName + ":8080/CSGameServer/t.jsp");
		yield return www;
	}


	void ConnectionBrokenHandle ()
	{
		if (m_streamReader != null)
		{
			m_streamReader.Close ();
		}
		if (m_netStream != null)
		{
			m_netStream.Close ();
		}
		
		if (m_Client != null)
		{
			m_Client.Close ();
		}
		
		m_streamReader = null;
		m_streamWriter = null;
		m_netStream = null;
		m_Client = null;

		// Reported once the old connection is gone, so a reconnect from the handler keeps its own.
		if (m_OnError != null)
		{
			m_OnError(CSSocketErrorCode.SOCKET_BROKEN, "connection broken.");
		}
	}
	
	/// <summary>
	/// Raises no error, unlike ConnectionBrokenHandle. Disabling stops Update, while UpdateMethod
	/// keeps its last step until the next ConnectTo.
	/// </summary>
	public void Close() {
		if (m_netStream != null)
		{
			m_streamReader.Close ();
			m_streamWriter.Close ();
			m_netStream.Close ();
		}
		
		if (m_Client != null)
		{
			m_Client.Close ();
		}
		
		enabled = false;
		m_streamReader = null;
		m_streamWriter = null;
		m_netStream = null;
		m_Client = null;
		if (_debug && Debug.isDebugBuild)
			Debug.Log ("connect exit.");
	}

	/// <summary>
	/// Disabling first keeps Update from calling a null UpdateMethod. The first instance becomes
	/// Instance and later ones destroy their GameObject; m_isSingleton decides whether the kept one
	/// survives scene loads.
	/// </summary>
	void Awake()
	{
		enabled = false;
		#region
		if (CSSocketClient.Instance == null)
		{
			s_inst = this;
            if (m_isSingleton)
            {
                DontDestroyOnLoad(gameObject);
            }
		}
		else
		{
			Destroy (gameObject);
		}
		#endregion
	}
	
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		UpdateMethod ();
	}
	
	void OnDestroy()
	{
		Close ();
	}
}
