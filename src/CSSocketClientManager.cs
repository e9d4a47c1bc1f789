/*
 * Sits between the socket client and game objects: it forwards received messages to registered
 * receivers, sends requests and queues those that fail, and drives reconnection. A broken socket
 * or failed send leads to a reconnect. Once connected the client runs OnReConnectComplete, which
 * sends loginC2S and arms ReConnectLoginComplete to resend the queue when loginS2C arrives. Each
 * next step is carried by the client's one-shot m_HandleAfterConnected field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Text;

public class CSSocketClientManager : MonoBehaviour {

    public class WaitSendPackage
    {
        public string m_PackageName;
        public Hashtable m_PackageParameter;
    }

	protected static CSSocketClientManager s_Instance = null;
	
		
	/// <summary>
	/// Still returns null, after logging, when no instance has run Awake; the last instance to run
	/// Awake wins.
	/// </summary>
	public static CSSocketClientManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				Debug.LogError("You Must Add This Script To GameObject");
			}
			
			return s_Instance;
		}
	}

    protected ArrayList m_WaitSendPackage;
	
	protected ArrayList m_MessageReceiver;

	protected float m_ActiveTimeStamp;

	protected float m_WaitReconnectTimer;
    protected bool m_IsReconnecting;
    protected bool m_Resendmessage;
    protected float m_WaitResendtime;

	public static bool s_IsConnect;
	
	void Awake()
	{
		s_Instance = this;

        m_MessageReceiver = new ArrayList();

        m_WaitSendPackage = new ArrayList();
	}


    /// <summary>
    /// Subscribing in Start relies on the client's Awake having already set
    /// CSSocketClient.Instance.
    /// </summary>
    void Start()
    {
        CSSocketClient.Instance.OnError += this.OnErrorHandle;

        CSSocketClient.Instance.OnReceiveData += this.OnReceive;
    }

    // Update is called once per frame
    void Update()
    {
        // Ten seconds after ClickReConnectToServer a second attempt runs, which connects only if
        // the first left no client.
        if (m_IsReconnecting && (Time.time - m_WaitReconnectTimer) >= 10f)
        {
            ReconnectToServer();
        }

        // The flag only expires here; queued packages are sent by ReConnectLoginComplete.
        if (m_Resendmessage && (Time.time - m_WaitResendtime) >= 5f)
        {
            m_Resendmessage = false;
            Debug.Log("@@@@@@@@@@@@@@ Resendmessage @@@@@@");
        }
    }

    public void ReconnectToServer()
    {
        m_IsReconnecting = false;

        CSSocketClient.Instance.OnConnected -= this.OnReConnect;
        CSSocketClient.Instance.OnConnected += this.OnReConnect;

        // Online, a client that has lost its connection connects again and then logs in again.
        if (CSCoreObjectScript.Instance.IsConnectToServer && CSSocketClient.Instance.m_Client == null)
        {
            ConnectToServer(OnReConnectComplete);
        }
    }

    public void ClickReConnectToServer()
    {
        m_IsReconnecting = true;

        m_WaitReconnectTimer = Time.time;

        CSSocketClient.Instance.ConnectTo();
    }

    /// <summary>
    /// Replaces any pending after-connect step, null included, before connecting.
    /// </summary>
    public void ConnectToServer(CSSocketClient.HandleAfterConnected HandleAfterConnected = null)
    {
        CSSocketClient.Instance.m_HandleAfterConnected = HandleAfterConnected;
        CSSocketClient.Instance.ConnectTo();
    }

    /// <summary>
    /// Null and duplicates are ignored, so each receiver gets a message once.
    /// </summary>
    public void AddMessageReceiver(GameObject receiver)
    {
        if (receiver == null)
        {
            return;
        }

        if (m_MessageReceiver.Contains(receiver))
        {
            return;
        }

        m_MessageReceiver.Add(receiver);
    }

    public void RemoveMessageReceiver(GameObject receiver)
    {
        if (receiver == null)
        {
            return;
        }

        if (!m_MessageReceiver.Contains(receiver))
        {
            return;
        }

        m_MessageReceiver.Remove(receiver);
    }

	
	protected StringBuilder m_stringBuffer = new StringBuilder();

    /// <summary>
    /// A null table sends methodName alone. A failed send is queued only when addtononsend is true;
    /// the two-argument overload always passes true.
    /// </summary>
    public void SendSocketToServer (string funcname, Hashtable parameter, bool addtononsend)
    {
        if (funcname == null)
        {
            return;
        }

		bool res = false;
		if (null == parameter)
		{
	        res = CSSocketClient.Instance.SendData(funcname);
		}
		else
		{
	        res = CSSocketClient.Instance.SendData(funcname, MiniJSON.jsonEncode(parameter));
		}

        if(! res)
        {
            if (addtononsend)
            {
                WaitSendPackage NewPackage = new WaitSendPackage();
                NewPackage.m_PackageName = funcname;
                NewPackage.m_PackageParameter = parameter;

                m_WaitSendPackage.Add(NewPackage);

                m_Resendmessage = true;
                m_WaitResendtime = Time.time;
            }
        }
	}
	
	public void SendSocketToServer (string funcname, Hashtable parameter)
	{
		SendSocketToServer(funcname, parameter, true);
	}

	/// <summary>
	/// paramObject must be a Hashtable: Logger calls GetType on it and the cast requires it. A
	/// pending after-connect step runs on loginS2C before receivers see the reply.
	/// </summary>
	public void OnReceive(string methodName, object paramObject) {

		m_stringBuffer.Remove(0, m_stringBuffer.Length);

		Logger(paramObject);
		Hashtable result = (Hashtable)paramObject;

        if (methodName.Equals("loginS2C") && CSSocketClient.Instance.m_HandleAfterConnected != null)
        {
            CSSocketClient.HandleAfterConnected handle = CSSocketClient.Instance.m_HandleAfterConnected;
            CSSocketClient.Instance.m_HandleAfterConnected = null;
            handle();
        }

		for(int i=0;i<m_MessageReceiver.Count;i++)
		{
			GameObject Receiver = m_MessageReceiver[i] as GameObject;
			
			// The server's method name is invoked on each receiver; DontRequireReceiver skips
			// those lacking it.
			Receiver.SendMessage (methodName, result, SendMessageOptions.DontRequireReceiver);
		}

        s_IsConnect = true;
	}

	/// <summary>
	/// Only SOCKET_BROKEN and OTHER_ERROR reconnect; other codes are just logged.
	/// </summary>
	void OnErrorHandle(CSSocketClient.CSSocketErrorCode code, string message) {
		Debug.Log("error code:" + code);
		Debug.Log("error message:" + message);
		
		switch (code) {
		case CSSocketClient.CSSocketErrorCode.NETWORK_NOT_AVAILABLE: 

			break;
		case CSSocketClient.CSSocketErrorCode.CONNECTED_REFUSED: 

			break;

        case CSSocketClient.CSSocketErrorCode.SOCKET_BROKEN:
            ReconnectToServer();
			break;

		case CSSocketClient.CSSocketErrorCode.OTHER_ERROR:
            ReconnectToServer();
			break;
			
		default: 
			break;

		}
	}


    /// <summary>
    /// Appends scalars of each level before descending into nested tables and lists; Hashtable key
    /// order is not fixed.
    /// </summary>
    void Logger(object result) {
        if (result.GetType() == typeof(Hashtable)) {
            Hashtable jsonHashtable = (Hashtable)result;
            foreach (string key in jsonHashtable.Keys) {
                if (!(jsonHashtable[key] is Hashtable) && !(jsonHashtable[key] is ArrayList)) {
					m_stringBuffer.Append(key + " : " + jsonHashtable[key] + "\n");
                }
            }
            foreach (string key in jsonHashtable.Keys) {
                if (jsonHashtable[key] is Hashtable || jsonHashtable[key] is ArrayList) {
                    this.Logger(jsonHashtable[key]);
                }
            }
        } else 

		if (result.GetType() == typeof(ArrayList)) {
            ArrayList objectArrayList = (ArrayList)result;
            int i = 0;
            for (; i < objectArrayList.Count; i++) {
                if (!(objectArrayList[i] is Hashtable) && !(objectArrayList[i] is ArrayList)) {
					
					m_stringBuffer.Append(objectArrayList[i] + "\n");
                }
            }
            for (i = 0; i < objectArrayList.Count; i++) {
                if (objectArrayList[i] is Hashtable || objectArrayList[i] is ArrayList) {
                    this.Logger(objectArrayList[i]);
                }
            }
        }
        
    }
    private void OnReConnect()
    {
    }
    /// <summary>
    /// Setting ReConnectLoginComplete after sending works because replies are read on a later
    /// Update.
    /// </summary>
    public void OnReConnectComplete()
    {
        Hashtable param = new Hashtable();
        this.SendSocketToServer("loginC2S", param);
        CSSocketClient.Instance.m_HandleAfterConnected = ReConnectLoginComplete;
    }
    public void ReConnectLoginComplete()
    {
        // Every queued request is resent, in order; one that fails again is queued again.
        ArrayList packages = new ArrayList(m_WaitSendPackage);
        m_WaitSendPackage.Clear();
        foreach (WaitSendPackage package in packages)
        {
            this.SendSocketToServer(package.m_PackageName, package.m_PackageParameter);
        }
    }
}
