// Stand-in for the MyCard billing plug-in: MyCard answering as it does for a player who has not paid (the trade ends
// unpaid and nothing reaches the game; a paid trade would reach only the game's server). Only a test's own call sets s_Paid.
using System.Collections.Generic;
using UnityEngine;

public class MyCard_SDK_Plugin : MonoBehaviour
{
	public string Character_ID;
	public string Character_Name;

	// The player pays for the trades to come; set only by a test.
	internal static bool s_Paid;
	// Trades made, with whether each was paid.
	internal static readonly List<KeyValuePair<string, bool>> s_Trades = new List<KeyValuePair<string, bool>>();

	// Taiwan's payment page.
	public void MakeTransaction(string tradeSeq, string price, string itemId)
	{
		Trade("TW", tradeSeq, price, itemId);
	}

	// The page for Hong Kong and elsewhere.
	public void MakeTransaction2(string tradeSeq, string price, string itemId)
	{
		Trade("HK", tradeSeq, price, itemId);
	}

	void Trade(string region, string tradeSeq, string price, string itemId)
	{
		s_Trades.Add(new KeyValuePair<string, bool>(tradeSeq, s_Paid));
		Debug.Log("MyCard " + region + ": trade " + tradeSeq + " for " + itemId + " at " + price + " by " + Character_ID + (s_Paid ? " paid" : " not paid"));
	}
}
