using UnityEngine;

/// <summary>
/// Base of list rows; a row raises OnItemSelected with itself when tapped.
/// </summary>
public class ListItemBase : MonoBehaviour {

	public ListItemManager.ListItemSelected OnItemSelected;
}
