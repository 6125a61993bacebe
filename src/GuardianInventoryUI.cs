using UnityEngine;

/// <summary>
/// Guardian inventory popup of the guardian-battle setting screen.
/// </summary>
public class GuardianInventoryUI : MonoBehaviour {

	public void ShowUI(bool show) {
		gameObject.SetActive(show);
	}
}
