using UnityEngine;

/// <summary>
/// Analytics events, written to the log.
/// </summary>
public class TrackingManager : SingletonBase<TrackingManager> {

	public void InAppPurchasing(string productName) {
		Debug.Log("InAppPurchasing: " + productName);
	}
}
