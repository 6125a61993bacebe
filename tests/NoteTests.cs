using System.Collections.Generic;
using UnityEngine;
using Xunit;
using R = TypeDef.ENoteResult;
using N = TypeDef.ENoteType;
using L = TypeDef.ENotePositionType;

/// <summary>
/// Play scene: a normal stage (note speed 4 units/s), notes coming from the right to the check line
/// at x 2, touches through GameMainInput, judgements from KeyNoteManager.OnCheckedNoteResult.
/// </summary>
public class NoteTests : SceneTest {
	const float Dt = 0.05f;
	// Screen points of the lanes (upper half = UP lane).
	static readonly Vector2 Up = new Vector2(200f, 500f), Down = new Vector2(200f, 200f);

	readonly List<R> results = new List<R>();
	KeyNoteManager km;
	GameMainInput input;
	CharacterBase character;
	ParticleSystem upHit, dragEffect, holdEffect;

	public NoteTests() {
		Make<tk2dCamera>();
		PlayInfomation.Instance.topmostUI = MakeInactive<TopmostUI>();
		Make<Camera>("UI").gameObject.AddComponent<UICamera>();
		GameObject stage = new GameObject("Stage1");
		Host.AddAsset("Stage/Stage1", stage);
		BGMSetting bgm = stage.AddComponent<BGMSetting>();
		Set(bgm, "_bgm", AudioClip.Create("bgm", 44100 * 60, 1, 44100, false));
		Set(stage.AddComponent<StageInfo>(), "_stageBGMSetting", bgm);
		StageManager sm = Make<StageManager>();
		sm.InitStage(new TableDataDef.StageData { stagePrefab = "Stage1", monStatID = "MS_N001", noteInterval = 2f });
		sm.PlayStageBGM(false, false);
		Make<GameScript>();
		PlayerCharacter player = MakeInactive<PlayerCharacter>();
		character = Make<CharacterBase>();
		Set(player, "_character", character);
		player.gameObject.SetActive(true);

		km = MakeInactive<KeyNoteManager>();
		Set(km, "_noteCheckPointX", 2f);
		Set(km, "_moveDirection", -1f);
		Set(km, "_noteCheckPointUpY", 1f);
		Set(km, "_noteCheckPointDwY", -1f);
		Set(km, "_normalNotePrefab", Note<KeyNote_Normal>());
		KeyNote_Drag drag = Note<KeyNote_Drag>();
		Set(drag, "_arrowSprite", Child<tk2dSprite>(drag, "Arrow"));
		Set(km, "_dragNotePrefab", drag);
		KeyNote_Hold hold = Note<KeyNote_Hold>();
		Set(hold, "_arrowSprite", Child<tk2dSprite>(hold, "Arrow"));
		Set(hold, "_holdBand", Child<tk2dTiledSprite>(hold, "Band"));
		tk2dSpriteAnimator end = Child<tk2dSpriteAnimator>(hold, "End");
		end.gameObject.AddComponent<tk2dSprite>();
		Set(hold, "_holdEndNote", end);
		Set(km, "_holdNotePrefab", hold);
		Set(km, "_dragEffect", dragEffect = Make<ParticleSystem>("DragEffect"));
		Set(km, "_holdEffect", holdEffect = Make<ParticleSystem>("HoldEffect"));
		km.gameObject.SetActive(true);
		km.OnCheckedNoteResult += r => results.Add(r);

		input = MakeInactive<GameMainInput>();
		Set(input, "_upHitEffect", upHit = Make<ParticleSystem>("UpHit"));
		Set(input, "_downHitEffect", Make<ParticleSystem>("DownHit"));
		input.gameObject.SetActive(true);
	}

	// A note prefab: animator and sprite on the note, faded by its RuntimeTranslucent.
	static T Note<T>() where T : KeyNote {
		T note = MakePrefab<T>();
		tk2dSprite sprite = note.gameObject.AddComponent<tk2dSprite>();
		Set(note, "_keyNote", note.gameObject.AddComponent<tk2dSpriteAnimator>());
		Set(note.gameObject.AddComponent<RuntimeTranslucent>(), "_tk2dSprites", new tk2dBaseSprite[] { sprite });
		return note;
	}

	static T Child<T>(Component parent, string name) where T : Component {
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	// A note reaching the line `gap` units after frame 30 (music time 1.5 s).
	KeyNote Spawn(N type, float gap, L lane = L.UP, int holdCount = 0, N holdEnd = N.HOLD_END) {
		return km.SpawnNote(type, lane, TypeDef.ENoteColorType.ATTACK, 1.5f + gap / 4f, holdCount, holdEnd);
	}

	static void Touch(Vector2 pos, TouchPhase phase) {
		Host.SetTouches(new Touch(0, pos, phase));
		Host.Frame(Dt);
	}

	// Frame 30 presses the lane.
	static void PressAt30(Vector2 lane) {
		Frames(29, Dt);
		Touch(lane, TouchPhase.Began);
	}

	[Fact]
	public void TouchJudgesTheTapNoteOfItsLane() {
		KeyNote up = Spawn(N.NORMAL, 0.05f), down = Spawn(N.NORMAL, 0f, L.DOWN);
		PressAt30(Up);
		Assert.Equal(new[] { R.PERFECT }, results);
		Assert.True(up.finished);
		Assert.False(down.finished);
		Frames(1, Dt);
		Assert.True(upHit.isPlaying);
	}

	[Fact]
	public void FadedNoteIsSpawnedAgain() {
		KeyNote note = Spawn(N.NORMAL, 0f);
		PressAt30(Up);
		// A judged note fades out in 0.5 s and is then put away (inactive) for the next spawn.
		Frames(10, Dt);
		Assert.False(note.gameObject.activeSelf);
		Assert.Same(note, km.SpawnNote(N.NORMAL, L.UP, TypeDef.ENoteColorType.ATTACK, 3.5f));
		Assert.Equal(1f, note.GetComponent<tk2dSprite>().color.a);
		Frames(29, Dt);
		Touch(Up, TouchPhase.Began);
		Assert.Equal(new[] { R.PERFECT, R.PERFECT }, results);
	}

	[Theory]
	[InlineData(0.05f, R.PERFECT)]
	[InlineData(-0.05f, R.PERFECT)]
	[InlineData(0.15f, R.GREAT)]
	[InlineData(-0.15f, R.GREAT)]
	[InlineData(0.25f, R.GOOD)]
	[InlineData(-0.25f, R.GOOD)]
	[InlineData(0.4f, R.MISS)]
	[InlineData(0.6f, R.MAX)]
	public void TapNoteIsJudgedByItsDistanceToTheLine(float gap, R expected) {
		KeyNote note = Spawn(N.NORMAL, gap);
		PressAt30(Up);
		Assert.Equal(expected == R.MAX ? new R[0] : new[] { expected }, results);
		Assert.Equal(expected != R.MAX, note.finished);
	}

	[Theory]
	[InlineData(N.NORMAL)]
	[InlineData(N.HOLD)]
	public void NotePassingOutRangeIsMiss(N type) {
		KeyNote note = Spawn(type, 0f, L.UP, 2);
		// Frame 31 leaves it 0.2 past the line, frame 32 0.4 (outRange 0.3).
		Frames(31, Dt);
		Assert.Empty(results);
		Frames(1, Dt);
		Assert.Equal(new[] { R.MISS }, results);
		Assert.True(note.finished);
	}

	[Fact]
	public void AutoModeJudgesAtTheLineAndSpendsTheAutoItem() {
		km.autoMode = true;
		InGameItemInfo item = new InGameItemInfo { itemType = TypeDef.EInGameItemType.AUTO_GREAT, value = 100, count = 2 };
		GameScript.Instance.autoItem = item;
		KeyNote first = Spawn(N.NORMAL, 0.1f);
		Spawn(N.NORMAL, 2f);
		Spawn(N.NORMAL, 4f);
		PressAt30(Up);
		// Touches are left to auto mode; the note is judged on the frame it reaches the line, placed on it.
		Assert.Empty(results);
		Frames(1, Dt);
		Assert.Equal(new[] { R.GREAT }, results);
		Assert.Equal(2f, first.noteTransform.position.x, 4);
		Assert.Equal(1, item.count);
		Frames(10, Dt);
		// The last use drops the item and ends auto mode: the third note passes the line unjudged.
		Assert.Equal(new[] { R.GREAT, R.GREAT }, results);
		Assert.Null(GameScript.Instance.autoItem);
		Assert.False(km.autoMode);
		Frames(12, Dt);
		Assert.Equal(new[] { R.GREAT, R.GREAT, R.MISS }, results);
	}

	[Theory]
	[InlineData(TypeDef.EInGameItemType.AUTO_GOOD, 100, R.GOOD)]
	[InlineData(TypeDef.EInGameItemType.AUTO_PERPECT, 0, R.AUTO)]
	[InlineData(TypeDef.EInGameItemType.CHALLENGE_AUTO2, 0, R.PERFECT)]
	public void AutoResultFollowsTheAutoItem(TypeDef.EInGameItemType type, int percent, R expected) {
		km.autoMode = true;
		GameScript.Instance.autoItem = new InGameItemInfo { itemType = type, value = percent, count = 5 };
		Spawn(N.NORMAL, -0.1f);
		Frames(30, Dt);
		Assert.Equal(new[] { expected }, results);
	}

	[Fact]
	public void GhostModeFadesANoteOnce() {
		input.ghostMode = true;
		KeyNote note = Spawn(N.NORMAL, 1.6f);
		tk2dSprite sprite = note.GetComponent<tk2dSprite>();
		RuntimeTranslucent fade = note.GetComponent<RuntimeTranslucent>();
		// Frame 30: 1.6 units before the line; frame 31: 1.4, the fade starts at the end of it.
		Frames(31, Dt);
		Assert.Equal(1f, sprite.color.a);
		Frames(1, Dt);
		Assert.Equal(0.8f, sprite.color.a, 3);
		Frames(5, Dt);
		Assert.Equal(0f, sprite.color.a);
		Assert.False(fade.playing);
		Assert.Empty(results);
	}

	[Fact]
	public void SwipeNoteSwipedAlongItsArrowKeepsThePressResult() {
		Spawn(N.DRAG_UP, 0.15f);
		PressAt30(Up);
		Assert.Empty(results);
		// DRAG_UP on the UP lane, notes moving left: the arrow points up-left.
		Touch(Up + new Vector2(-40f, 40f), TouchPhase.Moved);
		Assert.Equal(new[] { R.GREAT }, results);
		Assert.True(dragEffect.isPlaying);
	}

	[Theory]
	[InlineData(N.DRAG_UP, L.UP, 0f, 50f, TouchPhase.Moved, 0, R.GREAT)]
	[InlineData(N.DRAG_UP, L.UP, 40f, 40f, TouchPhase.Moved, 0, R.MISS)]
	[InlineData(N.DRAG_UP, L.UP, -10f, 10f, TouchPhase.Moved, 2, R.MISS)]
	[InlineData(N.DRAG_UP, L.UP, -40f, 40f, TouchPhase.Ended, 0, R.GREAT)]
	[InlineData(N.DRAG_UP, L.UP, 0f, 0f, TouchPhase.Ended, 0, R.MISS)]
	[InlineData(N.DRAG_DOWN, L.DOWN, 40f, -40f, TouchPhase.Moved, 0, R.GREAT)]
	[InlineData(N.DRAG_MID_R, L.UP, 50f, 0f, TouchPhase.Moved, 0, R.GREAT)]
	public void SwipeNoteNeedsItsDirectionInTime(N type, L lane, float dx, float dy, TouchPhase phase, int wait, R expected) {
		Vector2 pos = lane == L.UP ? Up : Down;
		Spawn(type, 0.15f, lane);
		PressAt30(pos);
		Touch(pos + new Vector2(dx, dy), phase);
		// A short move keeps waiting; the window closes 0.1 s after the press.
		if(wait > 0) {
			Assert.Empty(results);
			Frames(wait, Dt);
		}
		Assert.Equal(new[] { expected }, results);
		Assert.Equal(expected != R.MISS, dragEffect.isPlaying);
	}

	[Fact]
	public void HoldNoteHeldToItsEndGivesThePressResult() {
		KeyNote_Hold hold = (KeyNote_Hold)Spawn(N.HOLD, 0.15f, L.UP, 2);
		PressAt30(Up);
		Assert.True(hold.holding && character.isCharging && holdEffect.isPlaying);
		tk2dTiledSprite band = hold.GetComponentInChildren<tk2dTiledSprite>();
		Assert.Equal(80f, band.dimensions.x, 2);
		// The end note, one unit behind (2 x noteInterval), closes on the stopped head by 0.2 a frame
		// from the press frame on.
		Frames(3, Dt);
		Assert.Empty(results);
		Frames(1, Dt);
		Assert.Equal(new[] { R.GREAT }, results);
		Assert.Equal(0f, band.dimensions.x);
		Assert.False(holdEffect.isPlaying || character.isCharging);
		Touch(Up, TouchPhase.Ended);
		Assert.Equal(new[] { R.GREAT }, results);
	}

	[Fact]
	public void HoldNoteLetGoEarlyIsMiss() {
		Spawn(N.HOLD, 0.05f, L.UP, 2);
		PressAt30(Up);
		Frames(2, Dt);
		Touch(Up, TouchPhase.Ended);
		Assert.Equal(new[] { R.MISS }, results);
		Assert.False(character.isCharging || holdEffect.isPlaying);
	}

	[Theory]
	[InlineData(-40f, 40f, R.PERFECT)]
	[InlineData(40f, 40f, R.MISS)]
	[InlineData(0f, 0f, R.MISS)]
	public void HoldNoteWithEndSwipeNeedsTheSwipe(float dx, float dy, R expected) {
		KeyNote_Hold hold = (KeyNote_Hold)Spawn(N.HOLD, 0.05f, L.UP, 2, N.HOLD_END_DRAG_UP);
		PressAt30(Up);
		for(int i = 0; i < 10 && hold.holding; i++) { Host.Frame(Dt); }
		// The swipe window is open: the hold waits for a swipe up-left from where the finger is.
		Assert.Empty(results);
		if(dx != 0f) { Touch(Up + new Vector2(dx, dy), TouchPhase.Moved); }
		Frames(2, Dt);
		Assert.Equal(new[] { expected }, results);
	}
}
