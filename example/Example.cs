// Example: one normal stage played in the engine stand-in; prints each note judgement, the option counts and the HP.
using TableDataDef;
using TypeDef;
using UnityEngine;

static class Example {
	const float Dt = 0.05f;
	// Screen points of the lanes: the upper half of the 1280x720 screen is the UP lane.
	static readonly Vector2 Up = new Vector2(200f, 500f), Down = new Vector2(200f, 200f);

	// The notes of the song: kind, lane, music time at which they reach the check line, hold length.
	static readonly (ENoteType type, ENotePositionType lane, float time, int hold)[] Notes = {
		(ENoteType.NORMAL, ENotePositionType.UP, 1.5f, 0),
		(ENoteType.NORMAL, ENotePositionType.DOWN, 2f, 0),
		(ENoteType.DRAG_UP, ENotePositionType.UP, 2.5f, 0),
		(ENoteType.DRAG_DOWN, ENotePositionType.DOWN, 3f, 0),
		(ENoteType.HOLD, ENotePositionType.UP, 3.5f, 2),
		(ENoteType.NORMAL, ENotePositionType.DOWN, 4.5f, 0),
		(ENoteType.HOLD, ENotePositionType.DOWN, 5f, 2),
	};

	// The player's touches at the notes' arrival times; the tap at 4.5 s is left out (a MISS).
	static readonly (float time, Vector2 pos, TouchPhase phase)[] Touches = {
		(1.5f, Up, TouchPhase.Began), (1.55f, Up, TouchPhase.Ended),
		(2f, Down, TouchPhase.Began), (2.05f, Down, TouchPhase.Ended),
		// Swipes along the arrows (notes move left): up-left on the UP lane, down-right on the DOWN lane.
		(2.5f, Up, TouchPhase.Began), (2.55f, Up + new Vector2(-40f, 40f), TouchPhase.Moved), (2.6f, Up, TouchPhase.Ended),
		(3f, Down, TouchPhase.Began), (3.05f, Down + new Vector2(40f, -40f), TouchPhase.Moved), (3.1f, Down, TouchPhase.Ended),
		// Holds kept down until their end note has come.
		(3.5f, Up, TouchPhase.Began), (4f, Up, TouchPhase.Ended),
		(5f, Down, TouchPhase.Began), (5.5f, Down, TouchPhase.Ended),
	};

	static void Main() {
		StageData stage = new StageData { stageMode = EStageMode.NORMAL, stageType = EStagePlayType.NORMAL, stagePrefab = "Stage1", monStatID = "MS_N001", noteInterval = 2f };
		PlayInfomation.Instance.SetSelectStage(stage);

		// Cameras and the topmost UI.
		Make<tk2dCamera>("GameCamera");
		PlayInfomation.Instance.topmostUI = Make<TopmostUI>("TopmostUI", false);
		Make<Camera>("UICamera").gameObject.AddComponent<UICamera>();

		// Resources/Stage/Stage1: the stage with its 60 s song and its field (one base layer, blank art).
		StageSetting field = Prefab<StageSetting>("StageResource/Field");
		tk2dTiledSprite ground = Child<tk2dTiledSprite>(field, "Layer");
		Host.Set(ground, "_dimensions", new Vector2(1280f, 720f));
		ground.gameObject.AddComponent<RuntimeChangePosition>();
		StageLayer layer = ground.gameObject.AddComponent<StageLayer>();
		Host.Set(layer, "_baseLayer", true);
		Host.Set(field, "_stageLayers", new[] { layer });
		StageInfo info = Prefab<StageInfo>("Stage/Stage1");
		BGMSetting bgm = info.gameObject.AddComponent<BGMSetting>();
		Host.Set(bgm, "_bgm", AudioClip.Create("Song", 44100 * 60, 1, 44100, false));
		Host.Set(info, "_stageBGMSetting", bgm);
		Host.Set(info, "_stageSetting", field);

		// Play scene managers.
		Make<GameSetting>("GameSetting");
		GameUtil util = Make<GameUtil>("GameUtil", false);
		Host.Set(util, "_uiLayerEffect", Make<UISprite>("UILayerEffect"));
		Host.Set(util, "_stageLayerEffect", Make<UISprite>("StageLayerEffect"));
		util.gameObject.SetActive(true);
		StageManager sm = Make<StageManager>("StageManager");
		Make<GameScript>("GameScript").gameState = EGameState.NORMAL_PLAY;

		// The character comes in hurt (300 of 500 HP) so that the heal option shows.
		PlayerCharacter player = Make<PlayerCharacter>("PlayerCharacter", false);
		CharacterBase character = Make<CharacterBase>("Character");
		Host.Set(player, "_character", character);
		player.gameObject.SetActive(true);
		character.InitCharacter(500f);
		character.CharacterDamaged(200f);

		// Notes come from the right to the check line at x 2, the lanes at y 1 and -1.
		KeyNoteManager km = Make<KeyNoteManager>("KeyNoteManager", false);
		Host.Set(km, "_noteCheckPointX", 2f);
		Host.Set(km, "_moveDirection", -1f);
		Host.Set(km, "_noteCheckPointUpY", 1f);
		Host.Set(km, "_noteCheckPointDwY", -1f);
		Host.Set(km, "_normalNotePrefab", Note<KeyNote_Normal>());
		KeyNote_Drag drag = Note<KeyNote_Drag>();
		Host.Set(drag, "_arrowSprite", Child<tk2dSprite>(drag, "Arrow"));
		Host.Set(km, "_dragNotePrefab", drag);
		KeyNote_Hold hold = Note<KeyNote_Hold>();
		Host.Set(hold, "_arrowSprite", Child<tk2dSprite>(hold, "Arrow"));
		Host.Set(hold, "_holdBand", Child<tk2dTiledSprite>(hold, "Band"));
		tk2dSpriteAnimator end = Child<tk2dSpriteAnimator>(hold, "End");
		end.gameObject.AddComponent<tk2dSprite>();
		Host.Set(hold, "_holdEndNote", end);
		Host.Set(km, "_holdNotePrefab", hold);
		Host.Set(km, "_dragEffect", Make<ParticleSystem>("DragEffect"));
		Host.Set(km, "_holdEffect", Make<ParticleSystem>("HoldEffect"));
		km.gameObject.SetActive(true);
		GameMainInput input = Make<GameMainInput>("GameMainInput", false);
		Host.Set(input, "_upHitEffect", Make<ParticleSystem>("UpHitEffect"));
		Host.Set(input, "_downHitEffect", Make<ParticleSystem>("DownHitEffect"));
		input.gameObject.SetActive(true);

		// HUD with two option counters, and two equipped options loaded from Resources/ItemOption:
		// HEAL01 heals 10% after every 2 GREAT-or-better notes; DASH counts 3 PERFECTs in a row
		// (it only dashes in escape and chase stages).
		UILabel[] labels = { Make<UILabel>("OptionCount1"), Make<UILabel>("OptionCount2") };
		Host.Set(Make<GameUIScript>("GameUI"), "_optionCountLabels", labels);
		Prefab<ItemOption01>("ItemOption/ItemOption_01");
		Prefab<ItemOption03>("ItemOption/ItemOption_03");
		Make<ItemOptionPlayer>("ItemOptionPlayer").InitItemOptions(new[] {
			new ItemOptionData { optionType = EItemOption.HEAL01, optionActiveType = EItemOptionActive.GREAT, activeTypeCount = 2, value1 = 10 },
			new ItemOptionData { optionType = EItemOption.DASH, optionActiveType = EItemOptionActive.PERFECT, activeTypeCount = 3, activeTypecontinuous = true, value1 = 1 },
		});

		km.OnCheckedNoteResult += result => System.Console.WriteLine("{0,5:0.00}s  {1,-7}  HEAL01 count {2}  DASH count {3}  HP {4}/{5}",
			AudioManager.Instance.bgmTime, result, labels[0].text, labels[1].text, character.curHP, character.maxHP);

		// Start the stage: build it, play its song (note speed 4 units/s) and scroll the field.
		sm.InitStage(stage);
		sm.PlayStageBGM(false, false);
		sm.StageMoveStart(false, true);
		foreach(var note in Notes) {
			km.SpawnNote(note.type, note.lane, ENoteColorType.ATTACK, note.time, note.hold);
			System.Console.WriteLine("spawned {0} {1} note reaching the line at {2:0.00}s", note.type, note.lane, note.time);
		}

		for(int frame = 1; frame <= 120; frame++) {
			foreach(var touch in Touches) {
				if(Mathf.RoundToInt(touch.time / Dt) == frame) { Host.SetTouches(new Touch(0, touch.pos, touch.phase)); }
			}
			Host.Frame(Dt);
		}
	}

	static T Make<T>(string name, bool active = true) where T : Component {
		GameObject go = new GameObject(name);
		go.SetActive(active);
		return go.AddComponent<T>();
	}

	// A prefab that Resources.Load(path) returns; Instantiate makes live copies.
	static T Prefab<T>(string path) where T : Component {
		GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		Host.AddAsset(path, go);
		return go.AddComponent<T>();
	}

	static T Child<T>(Component parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// A note prefab (blank art): animator and sprite on the note, faded by its RuntimeTranslucent.
	static T Note<T>() where T : KeyNote {
		T note = Prefab<T>("KeyNote/" + typeof(T).Name);
		tk2dSprite sprite = note.gameObject.AddComponent<tk2dSprite>();
		Host.Set(note, "_keyNote", note.gameObject.AddComponent<tk2dSpriteAnimator>());
		Host.Set(note.gameObject.AddComponent<RuntimeTranslucent>(), "_tk2dSprites", new tk2dBaseSprite[] { sprite });
		return note;
	}
}
