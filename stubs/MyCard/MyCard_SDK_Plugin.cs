// Stand-in for the MyCard billing plug-in: the character fields are kept; transactions come later.
using System;
using UnityEngine;

public class MyCard_SDK_Plugin : MonoBehaviour
{
	public string Character_ID;
	public string Character_Name;

	public void MakeTransaction(string tradeSeq, string price, string itemId)
	{
		throw new NotImplementedException("MyCard_SDK_Plugin.MakeTransaction");
	}

	public void MakeTransaction2(string tradeSeq, string price, string itemId)
	{
		throw new NotImplementedException("MyCard_SDK_Plugin.MakeTransaction2");
	}
}
