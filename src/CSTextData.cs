/*
 * Record for one text entry: an ID, three language versions and an image number.
 */
using UnityEngine;

public class CSTextData
{
	public string m_TextID;
	public string m_TextContent_Taiwan;
	public string m_TextContent_English;
	public string m_TextContent_China;
	public int    m_ImageNumber;
}
