/*
 * Plays cut scenes written as order scripts on child objects of stage, guardian or player objects,
 * through StageManager and CutScenePlayer. Waiter yields on the returned coroutine and records
 * Time.time when it ends; tests step fixed-length frames and check that moment.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class CutSceneTests : SceneTest {
	// Waits on a cut scene as a stage flow does and notes when it is over.
	public class Waiter : MonoBehaviour {
		/// <summary>
		/// Stays -1 until the awaited cut scene has finished.
		/// </summary>
		public float end = -1f;

		public IEnumerator Wait(Coroutine cutScene) {
			yield return cutScene;
			end = Time.time;
		}
	}

	static CutSceneOrder Order(GameObject go, string script) {
		GameObject child = new GameObject("CutScene");
		child.transform.parent = go.transform;
		CutSceneOrder order = child.AddComponent<CutSceneOrder>();
		order.orderScript = script;
		return order;
	}

	static Waiter Wait(Coroutine cutScene) {
		Waiter waiter = Make<Waiter>();
		waiter.StartCoroutine(waiter.Wait(cutScene));
		return waiter;
	}

	static StageManager InitStage(StageInfoBase stage, TypeDef.EStageMode mode) {
		// Registered under the Stage/ path that stagePrefab names, so InitStage loads this object
		// as the stage.
		Host.AddAsset("Stage/CutSceneStage", stage.gameObject);
		StageManager manager = Make<StageManager>();
		TableDataDef.StageData data = new TableDataDef.StageData();
		data.stageMode = mode;
		data.stagePrefab = "CutSceneStage";
		manager.InitStage(data);
		return manager;
	}

	[Fact]
	public void CutSceneOrderSplitsLinesAndFields() {
		CutSceneOrder order = Make<CutSceneOrder>();
		// Fields are trimmed, the empty line is skipped, both line endings split lines, and an
		// index past the last order gives null.
		order.orderScript = "MOVE, Hero , 3\r\n\r\nWAIT,0.5\n";
		order.ParseOder();
		Assert.Equal(new[] { "MOVE", "Hero", "3" }, order.GetNextOrder(0));
		Assert.Equal(new[] { "WAIT", "0.5" }, order.GetNextOrder(1));
		Assert.Null(order.GetNextOrder(2));
	}

	[Fact]
	public void StageStartCutScenePlaysOrdersAndWaits() {
		Make<CutScenePlayer>();
		StageInfo stage = MakePrefab<StageInfo>();
		Set(stage, "_startCutScene", Order(stage.gameObject, "MOVE, Hero, 2\n\nwait, 1\nFADE"));
		StageManager manager = InitStage(stage, TypeDef.EStageMode.NORMAL);

		Waiter waiter = Wait(manager.StartCutScene());
		// Five quarter-second frames (1.25 s) are not enough; the scene ends on the sixth, at 1.5
		// s.
		Frames(5, 0.25f);
		Assert.Equal(-1f, waiter.end);
		Frames(1, 0.25f);
		Assert.Equal(1.5f, waiter.end);
	}

	// The stage (or its guardian) has its own clear scene (1 s); a failed stage falls back to a default (2 s).
	[Theory]
	[InlineData(false, true, 1.25f)]
	[InlineData(false, false, 2.25f)]
	[InlineData(true, true, 1.25f)]
	[InlineData(true, false, 2.25f)]
	public void EndCutScenePrefersTheStagesOwnScene(bool guardianBattle, bool cleared, float seconds) {
		CutScenePlayer player = Make<CutScenePlayer>();
		StageInfoBase stage;
		// In a guardian battle the clear scene sits on the guardian prefab, registered as an
		// asset, and the fail scene on the stage; otherwise the stage holds the clear scene and
		// the player the default fail scene.
		if(guardianBattle) {
			GuardianBattleManager.Instance.targetGuardianInfo = new TypeDef.GuardianInfo { itemData = DataManager.Instance.guardianLiteralTable["G001"], level = 1 };
			GuardianMonster guardian = MakePrefab<GuardianMonster>();
			Host.AddAsset("Guardian/Guardian_Golem", guardian.gameObject);
			Set(guardian, "_clearCutScene", Order(guardian.gameObject, "SHOW\nWAIT,1"));
			stage = MakePrefab<GuardianStageInfo>();
			Set(stage, "_defaultFailCutScene", Order(stage.gameObject, "SHOW\nWAIT,2"));
		}
		else {
			Set(player, "_defaultFailCutScene", Order(player.gameObject, "SHOW\nWAIT,2"));
			stage = MakePrefab<StageInfo>();
			Set(stage, "_clearCutScene", Order(stage.gameObject, "SHOW\nWAIT,1"));
		}
		StageManager manager = InitStage(stage, guardianBattle ? TypeDef.EStageMode.GUARDIAN_BATTLE : TypeDef.EStageMode.NORMAL);

		Waiter waiter = Wait(manager.EndCutScene(cleared));
		// Twelve frames give 3 s, enough for either scene; each ends one frame after its WAIT, at
		// 1.25 s or 2.25 s.
		Frames(12, 0.25f);
		Assert.Equal(seconds, waiter.end);
	}
}
