using UnityEngine;

/// <summary>
/// Play scene flow state: game state, the auto item and the run distance of escape/chase stages.
/// </summary>
public class GameScript : MonoBehaviour {

	static public GameScript Instance { get; private set; }

	public TypeDef.EGameState gameState { get; set; }

	public InGameItemInfo autoItem { get; set; }

	// Distance between the player and the other runner.
	public float runDistance { get; private set; }

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// Spends one use of the auto item; with none left the item is dropped and auto mode ends.
	/// </summary>
	public void UseAutoItem() {
		if(autoItem != null) {
			autoItem.count--;
			if(autoItem.count <= 0) {
				autoItem = null;
				KeyNoteManager.Instance.autoMode = false;
			}
		}
	}

	public void ReactionEscape(float dashStep) {
		runDistance += dashStep;
	}

	public void ReactionChase(float dashStep) {
		runDistance += dashStep;
	}
}
