using UnityEngine;

/// <summary>
/// Melody-ball inventory popup of the guardian-battle setting screen.
/// </summary>
public class MelodyBallInventoryUI : MonoBehaviour {

	public void ShowUI(bool show) {
		gameObject.SetActive(show);
	}
}
