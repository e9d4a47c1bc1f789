/*
 * When started, sends a getUserData request with a JSON uid parameter and logs the reply. If the
 * reply decodes to a JSON object, each of its fields is logged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSSOAPTest : MonoBehaviour
{
    public const string SOAP_FUNC_GETUSERDATA = "getUserData";

    void Start()
    {

        Dictionary<string, string> rDic = new Dictionary<string, string>();
        rDic.Add("uid", "YOUR_TEST_UID");
        string parameter = MiniJSON.jsonEncode(rDic);
        // The handler is attached before the request is sent.
        CSSOAPRequestor.Instance.OnServerResponse += OnResponse;

        CSSOAPRequestor.Instance.SendRequest(SOAP_FUNC_GETUSERDATA, parameter);

    }





    void OnResponse(string functionName, string response, string error)
    {

        Debug.Log("functionName:" + functionName + "\nresponse:" + response + "\nerror:" + error);

        // Any non-null error ends handling after the log line, and the response is not decoded.
        if (error != null)
        {
            return;
        }

        if (functionName.Equals(SOAP_FUNC_GETUSERDATA))
        {
            // Expects the reply to be a JSON object, whose entries are listed one per line as "key
            // : value".
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(response);
            string data = string.Empty;
            foreach (string key in ht.Keys)
            {
                data += key + " : " + ht[key] + "\n";
            }
            Debug.Log(data);
        }
    }

}
