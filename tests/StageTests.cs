/*
 * Builds stages from assets registered in code and checks how StageManager sets them up and moves
 * them. Scene creates the play-scene parts before the StageManager. The prefab helpers register a
 * stage prefab with its song, monster and stage setting, so InitStage can load, instantiate and
 * parent them. The tests check monster stats by stage mode and table, the monster pool, note
 * timing from the song, layer scrolling with stops, speed changes and wrapping, random objects,
 * and copies of decorations along a layer. Movement tests step one-second frames, so distances
 * read as speed times seconds.
 */
using System.Linq;
using System.Reflection;
using TableDataDef;
using TypeDef;
using UnityEngine;
using Xunit;

public class StageTests : SceneTest {
	// The play scene parts a stage uses (GameSetting: run speed 1; GameUtil: the empty object prefab).
	static StageManager Scene() {
		Make<GameSetting>();
		GameUtil util = MakeInactive<GameUtil>();
		Set(util, "_uiLayerEffect", Make<UISprite>());
		Set(util, "_stageLayerEffect", Make<UISprite>());
		GameObject empty = new GameObject("Empty");
		// The empty object is both registered as an asset and set on GameUtil directly.
		Host.AddAsset("Empty", empty);
		Set(util, "_baseEmptyObject", empty);
		util.gameObject.SetActive(true);
		return Make<StageManager>();
	}

	// Resources/StageResource/<name>: a base layer at speed rate 1 and a back layer at 0.5, each 12.8 wide at y -1.
	// With randoms, the base layer places rocks (0.4 wide, behind it) 1 to 2 apart at heights 0 to 0.5 over the layer.
	static StageSetting SettingPrefab(string name, bool randoms = false) {
		GameObject go = new GameObject(name);
		Host.AddAsset("StageResource/" + name, go);
		// The base layer is created first, so it is the first child and the first value LayerXs
		// returns.
		StageLayer[] layers = { Layer(go, true, 1f), Layer(go, false, 0.5f) };
		StageSetting setting = go.AddComponent<StageSetting>();
		Set(setting, "_stageLayers", layers);
		if(randoms) {
			GameObject rock = new GameObject("Rock");
			rock.transform.parent = layers[0].transform;
			// z 1 puts the rock behind its layer at z 0.
			rock.transform.position = new Vector3(3f, 0f, 1f);
			Set(rock.AddComponent<tk2dSprite>(), "_size", new Vector2(0.4f, 0.4f));
			RandomObject ro = new RandomObject();
			foreach(var (field, value) in new (string, object)[] { ("_randomObject", rock), ("_heightMin", 0f), ("_heightMax", 0.5f), ("_intervalMin", 1f), ("_intervalMax", 2f) }) {
				// Set takes a UnityEngine.Object, so the private fields of this RandomObject, made
				// with new, are written by reflection.
				typeof(RandomObject).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ro, value);
			}
			Set(layers[0], "_randomObjects", new[] { ro });
		}
		return setting;
	}

	static StageLayer Layer(GameObject setting, bool baseLayer, float rate) {
		GameObject go = new GameObject("Layer");
		go.transform.parent = setting.transform;
		go.transform.position = new Vector3(0f, -1f, 0f);
		Set(go.AddComponent<tk2dTiledSprite>(), "_dimensions", new Vector2(1280f, 720f));
		go.AddComponent<RuntimeChangePosition>();
		StageLayer layer = go.AddComponent<StageLayer>();
		Set(layer, "_baseLayer", baseLayer);
		Set(layer, "_moveSpeedRate", rate);
		return layer;
	}

	// A 60 s song: note time 0.5, speed rate 1.5, 3 valid notes.
	static BGMSetting Song(GameObject go) {
		BGMSetting bgm = go.AddComponent<BGMSetting>();
		// 60 000 samples at 1000 Hz make a 60 s clip, the total time the first test expects.
		Set(bgm, "_bgm", AudioClip.Create("Song", 60 * 1000, 1, 1000, false));
		Set(bgm, "_noteSpeedRate", 1.5f);
		Set(bgm, "_maxValidNoteCount", 3);
		return bgm;
	}

	// Resources/Stage/<name>: a StageInfo with its song, one monster prefab and the stage setting prefab "Field".
	static void StagePrefab(string name, bool randoms = false) {
		GameObject go = new GameObject(name);
		Host.AddAsset("Stage/" + name, go);
		StageInfo info = go.AddComponent<StageInfo>();
		Set(info, "_stageBGMSetting", Song(go));
		Set(info, "_stageMonsters", new[] { MakePrefab<MonsterBase>() });
		Set(info, "_stageSetting", SettingPrefab("Field", randoms));
	}

	static StageManager NormalStage(bool randoms = false) {
		StageManager sm = Scene();
		StagePrefab("Forest", randoms);
		sm.InitStage(new StageData { stageMode = EStageMode.NORMAL, stagePrefab = "Forest", monStatID = "MS_N002", noteInterval = 2f });
		return sm;
	}

	static float[] LayerXs(StageManager sm) {
		// Base layer first, back layer second, in child order.
		return sm.stageInfoBase.stageSetting.GetComponentsInChildren<StageLayer>().Select(l => l.transform.position.x).ToArray();
	}

	[Fact]
	public void InitStage_NormalStage_BuildsTheStageAndPlaysItsSong() {
		StageManager sm = NormalStage();
		// The stats come from the MS_N002 row, and the interval comes straight from the stage
		// data.
		Assert.Equal(new[] { 15f, 8f, 200f, 2f }, new[] { sm.monATK, sm.monDEX, sm.monHP, sm.stageNoteInterval });
		StageInfoBase info = sm.stageInfoBase;
		Assert.True(info.gameObject.activeInHierarchy);
		Assert.Same(sm.transform, info.transform.parent);
		Assert.Same(info.transform, info.stageSetting.transform.parent);
		Assert.Equal(60f, info.stageBGMSetting.bgmTotalTime);
		// One monster prefab becomes a pool of 6 copies.
		Assert.Equal(6, info.GetComponentsInChildren<MonsterBase>(true).Length);
		MonsterBase first = info.GetMonster();
		Assert.False(first.gameObject.activeSelf);
		first.gameObject.SetActive(true);
		// GetMonster hands out an inactive copy. Once all 6 are active, it returns the first one
		// again.
		for(int i = 0; i < 5; i++) { info.GetMonster().gameObject.SetActive(true); }
		Assert.Same(first, info.GetMonster());
		sm.PlayStageBGM();
		// Playing the song turns the interval of 2 into 3, in line with the song's rate of 1.5.
		Assert.Equal(3f, sm.stageNoteInterval);
		Assert.Equal(6f, sm.stageNoteSpeed);
		Frames(2);
		// Two frames later the song's time has advanced.
		Assert.True(SingletonBase<AudioManager>.Instance.bgmTime > 0f);
		// A second InitStage destroys the first stage, which Unity's equality then reports as
		// null, and loads MS_N001's stats.
		sm.InitStage(new StageData { stageMode = EStageMode.NORMAL, stagePrefab = "Forest", monStatID = "MS_N001" });
		Assert.True(info == null);
		Assert.Equal(100f, sm.monHP);
	}

	[Theory]
	[InlineData("CM001,3\nCM002,2", 13.31f, 5.788f, 133.1f, 0.21f, false)]
	[InlineData("CM001,20", 50f, 13.266f, 500f, 0.26f, false)]
	[InlineData("CM001,9", 23.579f, 7.757f, 235.795f, 0.23f, true)]
	[InlineData("CM001,3\nCM002,77", 13.31f, 5.788f, 133.1f, 0.45f, false)]
	[InlineData("CM001,3\nCM002,87", 13.31f, 5.788f, 133.1f, 0.45f, true)]
	public void InitStage_Challenge_GrowsAndCapsStats_SetsIntervalAndGhostMode(string counts, float atk, float dex, float hp, float interval, bool ghost) {
		// The challenge table has a header, a type row, the given rows, then END.
		Host.AddAsset("DataTable/Mode/Challenge", new TextAsset("monStatID,statUpCount\nstring,int\n" + counts + "\nEND"));
		StageManager sm = Scene();
		sm.InitStage(new StageData { stageMode = EStageMode.CHALLENGE, monStatID = "CM001" });
		// The expectations are 10 × 1.1^n attack, 5 × 1.05^n dexterity and 100 × 1.1^n HP for
		// CM001's count n. At n = 20, attack is capped at 50 (10 × 1.1^20 ≈ 67.3) and HP at 500.
		Assert.Equal(atk, sm.monATK, 3);
		Assert.Equal(dex, sm.monDEX, 3);
		Assert.Equal(hp, sm.monHP, 3);
		// Interval and ghost mode depend on more than CM001's row. The same count of 3 gives 0.21
		// with CM002 at 2 but 0.45 with 77 or 87, and ghost mode only with 87.
		Assert.Equal(interval, sm.stageNoteInterval, 5);
		Assert.Equal(ghost, sm.challengeGhostMode);
	}

	[Fact]
	public void InitStage_GuardianBattle_LoadsTheBattleManagersTargets() {
		StageManager sm = Scene();
		GameObject go = new GameObject("GStage");
		Host.AddAsset("Stage/GStage", go);
		// The guardian stage prefab holds only a GuardianStageInfo; its setting, song and monsters
		// come from the battle manager's targets below.
		go.AddComponent<GuardianStageInfo>();
		StageSetting setting = SettingPrefab("Temple");
		GameObject ball = new GameObject("Ball");
		Host.AddAsset("Sound/BGM/Ball", ball);
		BGMSetting bgm = Song(ball);
		GameObject golem = new GameObject("Golem");
		Host.AddAsset("Guardian/Guardian_Golem", golem);
		Set(golem.AddComponent<GuardianMonster>(), "_spawnMonsters", new[] { MakePrefab<MonsterBase>() });
		GuardianBattleManager gbm = SingletonBase<GuardianBattleManager>.Instance;
		gbm.targetGuardianInfo = new GuardianInfo { itemData = SingletonBase<DataManager>.Instance.guardianLiteralTable["G001"], level = 3 };
		gbm.targetGuardianStageData = new GuardianBattleStageData { stagePrefab = "Temple" };
		// The setting is found under StageResource as Temple, the song under Sound/BGM as Ball,
		// and the golem prefab is registered under Guardian/Guardian_Golem.
		gbm.targetMelodyBallInfo = new MelodyBallInfo { itemData = new MelodyBallData { BGMPrefab = "Ball" } };
		sm.InitStage(new StageData { stageMode = EStageMode.GUARDIAN_BATTLE, stageType = EStagePlayType.GUARDIAN_BATTLE, stagePrefab = "GStage", noteInterval = 1f });
		// The stats come from the level-3 guardian, and the interval 1 comes from the stage data.
		Assert.Equal(new[] { 60f, 22f, 1210f, 1f }, new[] { sm.monATK, sm.monDEX, sm.monHP, sm.stageNoteInterval });
		StageInfoBase info = sm.stageInfoBase;
		// The setting is a copy parented to the stage, while the song is the registered component
		// itself and the leader is the golem prefab's own GuardianMonster.
		Assert.NotSame(setting, info.stageSetting);
		Assert.Same(info.transform, info.stageSetting.transform.parent);
		Assert.Same(bgm, info.stageBGMSetting);
		Assert.Same(golem.GetComponent<GuardianMonster>(), info.leaderMonster);
		// 18 monsters in the pool, against 6 for a normal stage.
		Assert.Equal(18, info.GetComponentsInChildren<MonsterBase>(true).Length);
		sm.PlayStageBGM();
		Assert.Equal(3f, sm.stageNoteSpeed);
	}

	[Theory]
	[InlineData(true, -3f, -1.5f)]
	[InlineData(false, -12.8f, -6.5f)]
	public void StageMove_ScrollsLayersAtTheirRates_AndStopsWithTheBaseLayer(bool stopDirectly, float baseX, float backX) {
		StageManager sm = NormalStage();
		sm.StageMoveStart(true, true);
		// 3 s at speed 1 puts the base layer at -3 and the back layer, at rate 0.5, at -1.5.
		Frames(3, 1f);
		Assert.Equal(new[] { -3f, -1.5f }, LayerXs(sm));
		Assert.True(sm.isMoving);
		// A direct stop holds both layers where they are. Otherwise the base layer runs on to
		// -12.8, one layer width, and the back layer ends at -6.5.
		sm.StageMoveStop(stopDirectly);
		Frames(12, 1f);
		Assert.False(sm.isMoving);
		float[] xs = LayerXs(sm);
		Assert.Equal(baseX, xs[0], 4);
		Assert.Equal(backX, xs[1], 4);
	}

	[Fact]
	public void StageMove_TakesAChangedSpeed_AndWrapsAfterTheLayerWidth() {
		StageManager sm = NormalStage();
		sm.StageMoveStart(false, true);
		// At speed 2 for 7 s the base layer travels 14, past its width of 12.8, so it wraps to
		// -1.2. The back layer travels 7 and stays at -7.
		sm.TempStageMoveSpeed(2f);
		Frames(7, 1f);
		float[] xs = LayerXs(sm);
		Assert.Equal(-1.2f, xs[0], 4);
		Assert.Equal(-7f, xs[1], 4);
	}

	[Fact]
	public void StageMoveDistance_MovesTheBaseLayerThatFar_ThenStopsAllLayers() {
		StageManager sm = NormalStage();
		// The base layer stops after 3, and the back layer, at half rate, stops at -1.5 with it.
		sm.StageMoveDistance(3f);
		Frames(6, 1f);
		Assert.Equal(new[] { -3f, -1.5f }, LayerXs(sm));
		Assert.False(sm.isMoving);
	}

	[Fact]
	public void RandomObject_FillsItsPoolAlongTheLayer_AndMovesPassedObjectsPastTheRightEdge() {
		StageManager sm = NormalStage(true);
		Transform[] rocks = sm.stageInfoBase.stageSetting.GetComponentsInChildren<Transform>().Where(t => t.name == "Rock(Clone)").OrderBy(t => t.position.x).ToArray();
		// The pool holds 25 rocks. The first lies 0 to 1 in and each next one 1 to 2 further, at y
		// between the layer's -1 and -1 + 0.5.
		Assert.Equal(25, rocks.Length);
		Assert.InRange(rocks[0].position.x, 0f, 1f);
		for(int i = 1; i < rocks.Length; i++) { Assert.InRange(rocks[i].position.x - rocks[i - 1].position.x, 1f, 2f); }
		Assert.All(rocks, t => Assert.InRange(t.position.y, -1f, -0.5f));
		// z values 1 to 25 follow y order, so the lowest rock has z 1.
		Assert.Equal(Enumerable.Range(1, 25).Select(z => (float)z), rocks.OrderBy(t => t.position.y).Select(t => t.position.z));
		float x10 = rocks[10].position.x;
		sm.StageMoveStart(false, true);
		// After 6 s at speed 1 each rock has moved 6 left. The first three have been placed beyond
		// the last rock, at x 13.3 or more, and the z order is unchanged.
		Frames(6, 1f);
		Assert.Equal(x10 - 6f, rocks[10].position.x, 4);
		Assert.All(rocks.Take(3), t => Assert.True(t.position.x > rocks[24].position.x && t.position.x >= 13.3f));
		Assert.Equal(Enumerable.Range(1, 25).Select(z => (float)z), rocks.OrderBy(t => t.position.y).Select(t => t.position.z));
	}

	[Fact]
	public void InitStageLayer_CopiesEachDecorationOneAndTwoWidthsRight_UnderTheLayer() {
		Scene();
		StageLayer layer = Layer(new GameObject("Setting"), true, 1f);
		GameObject bush = new GameObject("Bush");
		bush.transform.parent = layer.transform;
		bush.transform.position = new Vector3(1.5f, 0f, 0f);
		Set(layer, "_decoObjects", new[] { bush });
		// Two copies are made, at 1.5 + 12.8 = 14.3 and 1.5 + 25.6 = 27.1, both parented to the
		// layer.
		layer.InitStageLayer();
		Transform[] copies = layer.GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Bush(Clone)")).OrderBy(t => t.position.x).ToArray();
		Assert.Equal(2, copies.Length);
		Assert.Equal(14.3f, copies[0].position.x, 4);
		Assert.Equal(27.1f, copies[1].position.x, 4);
		Assert.All(copies, t => Assert.Same(layer.transform, t.parent));
	}
}
