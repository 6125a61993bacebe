using UnityEngine;
using System.Collections;

/// <summary>
/// Plays cut-scene order scripts as coroutines that callers can wait on.
/// </summary>
public class CutScenePlayer : MonoBehaviour {

	static public CutScenePlayer Instance { get; private set; }

	// Scripts played when a stage has none of its own.
	[SerializeField] private CutSceneOrder _defaultStartCutScene;
	[SerializeField] private CutSceneOrder _defaultClearCutScene;
	[SerializeField] private CutSceneOrder _defaultFailCutScene;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	public Coroutine PlayCutScene(CutSceneOrder cutScene) {
		return StartCoroutine(PlayOrders(cutScene));
	}

	public Coroutine PlayCutSceneDefaultStart() {
		return PlayCutScene(_defaultStartCutScene);
	}

	public Coroutine PlayCutSceneDefaultEnd(bool cleared) {
		return PlayCutScene(cleared ? _defaultClearCutScene : _defaultFailCutScene);
	}

	// Runs the orders in turn: "WAIT,<seconds>" waits that long, any other order takes one frame.
	private IEnumerator PlayOrders(CutSceneOrder cutScene) {
		cutScene.ParseOder();

		string[] order;
		for(int i = 0; (order = cutScene.GetNextOrder(i)) != null; ++i) {
			if(order[0].ToUpper() == "WAIT")
				yield return new WaitForSeconds(float.Parse(order[1]));
			else
				yield return null;
		}
	}
}
