/*
 * Extension methods that send Hashtable and string-dictionary encoding, and ArrayList or Hashtable
 * decoding, through MiniJSON.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;



#region miniJSON extension

public static class MiniJsonExtensions
{
    public static string toJson( this Hashtable obj )
    {
        return MiniJSON.jsonEncode( obj );
    }

    public static string toJson(this global::System.Collections.Generic.Dictionary<string, string> obj)
    {
        return MiniJSON.jsonEncode(obj);
    }

    public static ArrayList arrayListFromJson( this string json )
    {
        // The "as" cast returns null when the JSON's top level is a different type; the same holds
        // for hashtableFromJson below.
        return MiniJSON.jsonDecode( json ) as ArrayList;
    }

    public static Hashtable hashtableFromJson( this string json )
    {
        return MiniJSON.jsonDecode( json ) as Hashtable;
    }
}
#endregion
