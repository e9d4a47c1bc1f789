/*****************************************************************
 *在 Unity3d 製作工具使用此OAP元件時，操作時請輸入及取出string參數。
 *
 * CSSOAPRequestor
 *
 * 1.【發送方法】SendRequest(functionName,xmlString) 把要發送請求的方法名稱，以及序列化過的資料
 * 2.【訂閱接收方法】OnServerResponse(Action<functionName,xmlString,errorString>) 訂閱接收請求的結果，成功的xml 會存在第二個參數內，若有例外會存在第三個error string內
******************************************************************/
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System;

public class CSSOAPRequestor : MonoBehaviour
{
	/// <summary>
	/// Private delegate behind OnServerResponse; arguments are the function name, reply text and
	/// error text, and one of the last two is always null.
	/// </summary>
	private System.Action<string, string, string> OnResponse;

    #region Singleton
    private static CSSOAPRequestor s_Inst = null;
    public static CSSOAPRequestor Instance{
        get {
            return s_Inst;
        }
    }
    #endregion
    
    /// <summary>
    /// 請呼叫 SendRequest(), 等待 OnServerResponse()的結是果
    /// </summary>
    /// Function Name define
    private string InputParam = null;
    /// Generated XML Output    
    private string XMLString;
    /// will this script will be singleton in the game
    /// if it is true, then it will not be destoryed when loading level
    [SerializeField]
    private bool IsSingleton = false;
    /// Default Webservice URL
    [SerializeField]
    private string Url = "http://localhost:8080/LogServer/service";
    /// Default Webservice Package Path
    [SerializeField]
    private string PackagePath = "http://webservice.service.server.log.mgs.noumena";
    /// Default Webservice Function Name
    private string FunctionName = "testLog2";
    /// Show Log for debug
    [SerializeField]
    private bool ShowDebug = true;

    #region CallBack Register
    public event Action<string, string, string> OnServerResponse
    {
        add 
        {
            // Removing before adding means the same handler subscribed twice is still called only
            // once per reply.
            OnResponse -= value;
            OnResponse += value;
        }

        remove
        {
            OnResponse -= value;
        }
    }
    #endregion

    #region Property

    /// <summary>
    /// Gets or sets the service URL.
    /// </summary>
    /// <value>
    /// The URL.
    /// </value>
    public string ServiceUrl
    {
        get { return this.Url; }
        set { this.Url = value; }
    }

    /// <summary>
    /// Gets or sets the service package path.
    /// </summary>
    /// <value>
    /// The package path.
    /// </value>
    public string ServicePackagePath
    {
        get { return this.PackagePath; }
        set { this.PackagePath = value; }
    }
    #endregion

    #region Unity Default Methods
    /// <summary>
    ///  啟始設定，如果IsSingleton為true, 則物件會常駐在Scene
    /// </summary>
    void Awake()
    {
        if (s_Inst == null)
        {
            s_Inst = this;

            if (this.IsSingleton)
            {
                // Passing the component rather than its GameObject still keeps the whole
                // GameObject across loads.
                DontDestroyOnLoad(this);
            }
        }
        else
        {
            // Only this component is removed from a duplicate; the rest of its GameObject stays.
            Destroy(this);
        }
    }
    #endregion

    public void SendRequest(string functionName)
    {
        // FunctionName is shared by every request; each request keeps its own copy before its
        // first yield, so overlapping replies are reported under their own names.
        this.FunctionName = functionName;
        XMLString = ComposeXML();

        // XMLString is shared too, yet it is encoded before the coroutine's first yield, so each
        // request posts its own body.
        StartCoroutine(SendPostRequest());
    }

	//string functionName 對照到server的檔名
    public void SendRequest(string functionName, string inputData)
    {
        this.FunctionName = functionName;
        this.InputParam = inputData;
        XMLString = ComposeXML(InputParam);

        StartCoroutine(SendPostRequest());
    }

    private string ComposeXML()
    {
        string xmlString;

        xmlString = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope " + 
            "xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"" + 
            " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" + 
            " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" +
            "<" + FunctionName + " xmlns=\"" + PackagePath + "\" /></soap:Body></soap:Envelope>";

        return xmlString;

    }

    /// <summary>
    /// inputData is placed in the body as is, so it must already be valid XML or escaped text.
    /// </summary>
    private string ComposeXML(string inputData)
    {
        string param = string.Empty;

        if (inputData != null)
        {
            // The empty xmlns takes arg0 out of the package namespace that the enclosing element
            // declares.
            param = "<arg0 xmlns=\"\" >" + inputData + "</arg0>";
        }
        else
        {
            // A null input is sent as an explicit nil arg0 using the xsi prefix declared on the
            // envelope, rather than leaving the element out.
            param = "<arg0 xsi:nil=\"true\" />";
        }

        string xmlString = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope " + 
            "xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"" + 
            " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" + 
            " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" +
            "<" + FunctionName + " xmlns=\"" + PackagePath + "\">"+ param + "</" + FunctionName + "></soap:Body></soap:Envelope>";

        return xmlString;
    }

    /// <summary>
    /// Send a POST request containing SOAP packed in Envelope to
    /// the given SOAP terminus and read SOAP results from the response.
    /// </summary>
    private IEnumerator SendPostRequest()
    {
        string _functionName = FunctionName;
        System.Text.UTF8Encoding _encoding = new System.Text.UTF8Encoding();
        byte[] _postData = _encoding.GetBytes(XMLString);
        Hashtable _postHeader = new Hashtable();
        // The envelope itself uses the SOAP 1.1 namespace, while this content type is the SOAP 1.2
        // one.
        _postHeader.Add("Content-Type", "application/soap+xml; charset=utf-8");
        // The length comes from the UTF-8 bytes, not the string length, so multi-byte text is
        // counted correctly.
        _postHeader.Add("Content-Length", _postData.Length);

        if (this.ShowDebug && UnityEngine.Debug.isDebugBuild)
        {
            Debug.Log("send:\n" + XMLString);
        }
        
        WWW _serverResponse = new WWW(Url, _postData, _postHeader);
        yield return _serverResponse;

        // A transport error is reported with a null reply; the body is not examined.
        if (_serverResponse.error != null && _serverResponse.error.Length > 0)
        {
            if (this.OnResponse != null)
                this.OnResponse(_functionName, null, _serverResponse.error);
        }
        else if (_serverResponse.text != null && _serverResponse.text.Length > 0)
        {
            if (this.ShowDebug && UnityEngine.Debug.isDebugBuild)
            {
                Debug.Log("receive:\n" + _serverResponse.text);
            }

            XmlDocument _soapResponse = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities.
            _soapResponse.XmlResolver = null;
            // Malformed XML throws here and ends the coroutine without notifying subscribers.
            _soapResponse.LoadXml(_serverResponse.text);

            XmlElement _rootNode = _soapResponse.DocumentElement;
            // Looked up by local tag name at any depth, whatever the prefix, so a SOAP fault is
            // found whatever namespace it uses.
            XmlNodeList _nodeList = _rootNode.GetElementsByTagName("faultcode");

            if (_nodeList != null && _nodeList.Count > 0)
            {
                // Example: code soap:Server with string "boom" gives "faultcode:soap:Server,
                // boom".
                string errorString = "faultcode:" + _nodeList[0].InnerText;
                _nodeList = _rootNode.GetElementsByTagName("faultstring");

                if (_nodeList != null && _nodeList.Count > 0)
                {
                    errorString += ", " + _nodeList[0].InnerText;
                }

                if (this.OnResponse != null)
                    this.OnResponse(_functionName, null, errorString);
            }
            else
            {
                _nodeList = _rootNode.GetElementsByTagName("return");
                // Subscribers get one callback for each return element; if there is none, no
                // callback fires.
                foreach (XmlNode _node in _nodeList)
                {
                    if( this.OnResponse != null )
                        this.OnResponse( _functionName , _node.InnerText , null ); //_node.InnerText正常會傳出字串.
                }
            }
        }
    }
}
