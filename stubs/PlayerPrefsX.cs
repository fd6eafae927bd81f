// Stand-in for PlayerPrefsX: int and string arrays kept in PlayerPrefs strings.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PlayerPrefsX
{
	// Ints joined by commas.
	public static void SetIntArray (string key, int[] intArray)
	{
		PlayerPrefs.SetString (key, string.Join (",", intArray));
	}

	public static int[] GetIntArray (string key)
	{
		string sData = PlayerPrefs.GetString (key, "");
		if (sData.Length == 0) {
			return new int[0];
		}
		string[] sParts = sData.Split (',');
		int[] iArray = new int[sParts.Length];
		for (int i = 0; i < sParts.Length; i++) {
			iArray [i] = int.Parse (sParts [i]);
		}
		return iArray;
	}

	// Each element as "length:text", so that "" and commas survive; null is kept as "".
	public static void SetStringArray (string key, string[] stringArray)
	{
		StringBuilder sb = new StringBuilder ();
		foreach (string s in stringArray) {
			string sTmp = s ?? "";
			sb.Append (sTmp.Length).Append (':').Append (sTmp);
		}
		PlayerPrefs.SetString (key, sb.ToString ());
	}

	public static string[] GetStringArray (string key)
	{
		string sData = PlayerPrefs.GetString (key, "");
		List<string> list = new List<string> ();
		int iPos = 0;
		while (iPos < sData.Length) {
			int iColon = sData.IndexOf (':', iPos);
			int iLength = int.Parse (sData.Substring (iPos, iColon - iPos));
			list.Add (sData.Substring (iColon + 1, iLength));
			iPos = iColon + 1 + iLength;
		}
		return list.ToArray ();
	}
}
