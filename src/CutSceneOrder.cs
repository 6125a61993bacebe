/*
 * Splits orderScript into non-empty lines, then returns any one line split on commas, with all
 * spaces removed.
 */
using UnityEngine;

public class CutSceneOrder : MonoBehaviour {
	
	public string orderScript;
	
	private string[] oderStringArray;
	
	public void ParseOder()
	{
		oderStringArray = orderScript.Replace("\r",string.Empty).Split(new string[]{"\n"},System.StringSplitOptions.RemoveEmptyEntries);
	}
	
	public string[] GetNextOrder(int orderIndex)
	{
		string[] orderResult = null;
		
		// Null past the last line; ParseOder must run first.
		if(oderStringArray.Length > orderIndex)
		{
			orderResult = oderStringArray[orderIndex].Replace(" ",string.Empty).Split(new char[]{','});
		}
		
		return orderResult;
	}
}
