/*
 * Builds the play scene parts that item options reach, registers option prefabs as resources, and
 * drives the options by passing note results to KeyNoteManager and advancing frames. Each test
 * reads the effects back from the character's HP, animation and scale, the HUD scale, the run
 * distance and the option count labels. The first option given to InitItemOptions uses the first
 * count label.
 */
using TypeDef;
using UnityEngine;
using Xunit;

public class ItemOptionTests : SceneTest {
	CharacterBase _char;
	Transform _hud;
	UILabel[] _labels = new UILabel[2];
	UILabel _hpLabel;

	// The play scene parts the options use; every option prefab sits at Resources/ItemOption/ItemOption_0N.
	ItemOptionPlayer Scene(EStagePlayType stageType = EStagePlayType.NORMAL) {
		// Play starts in NORMAL_PLAY; the heal-over-time test changes the state to check when
		// healing pauses.
		Make<GameScript>().gameState = EGameState.NORMAL_PLAY;
		Make<KeyNoteManager>();
		Make<ReactionManager>();
		GameUtil util = MakeInactive<GameUtil>();
		Set(util, "_uiLayerEffect", Make<UISprite>());
		Set(util, "_stageLayerEffect", Make<UISprite>());
		util.gameObject.SetActive(true);
		GameBottomUI bottom = Make<GameBottomUI>();
		Set(bottom, "_hpGauge", Make<UISprite>());
		Set(bottom, "_hpLabel", _hpLabel = Make<UILabel>());
		GameUIScript ui = Make<GameUIScript>();
		Set(ui, "_bottomUI", bottom);
		_labels[0] = Make<UILabel>();
		_labels[1] = Make<UILabel>();
		Set(ui, "_optionCountLabels", _labels);
		_char = Make<CharacterBase>();
		// A 500 HP character; tests lower curHP through its field to leave room for healing.
		_char.InitCharacter(500f);
		_hud = new GameObject("Hud").transform;
		CharacterSkillManager skills = Make<CharacterSkillManager>();
		Set(skills, "_hudRoot", _hud);
		PlayerCharacter pc = Make<PlayerCharacter>();
		Set(pc, "_character", _char);
		Set(pc, "_characterSkillManager", skills);
		// The stage type decides how a DASH changes the run distance.
		SingletonBase<PlayInfomation>.Instance.SetSelectStage(new TableDataDef.StageData { stageType = stageType });
		// Only types 1, 2, 3, 4 and 7 get a prefab.
		Option<ItemOption01>(1);
		Option<ItemOption02>(2);
		Option<ItemOption03>(3);
		Option<ItemOption04>(4);
		Option<ItemOption07>(7);
		return Make<ItemOptionPlayer>();
	}

	/// <summary>
	/// The "0" prefix fits one-digit types: type 7 becomes ItemOption_07. Every option's
	/// _activeAnim is "Skill", which is the animation name tests expect once an option fires.
	/// </summary>
	static void Option<T>(int type) where T : ItemOptionBase {
		GameObject go = new GameObject("ItemOption_0" + type);
		Host.AddAsset("ItemOption/" + go.name, go);
		Set(go.AddComponent<T>(), "_activeAnim", "Skill");
	}

	/// <summary>
	/// Defaults trigger on GREAT results three at a time, without the continuous rule.
	/// </summary>
	static ItemOptionData Data(EItemOption type, int count = 3, int value1 = 0, int value2 = 0, bool continuous = false) {
		return new ItemOptionData { optionType = type, optionActiveType = EItemOptionActive.GREAT, activeTypeCount = count,
			activeTypecontinuous = continuous, value1 = value1, value2 = value2 };
	}

	/// <summary>
	/// Each result is passed with a null note.
	/// </summary>
	static void Judge(params ENoteResult[] results) {
		foreach(ENoteResult result in results) { KeyNoteManager.Instance.NoteFinished(null, result); }
	}

	[Fact]
	public void Player_LoadsOptionsFromResources_CountsJudgedNotesAndHeals() {
		ItemOptionPlayer player = Scene();
		Set(Resources.Load<ItemOption01>("ItemOption/ItemOption_01"), "_activeEffect", MakePrefab<ParticleSystem>());
		_char.transform.position = new Vector3(1f, 2f, 3f);
		player.InitItemOptions(new[] { Data(EItemOption.HEAL01, value1: 10), Data(EItemOption.HEAL02, value1: 1, value2: 5) });
		ParticleSystem effect = _char.GetComponentsInChildren<ParticleSystem>(true)[0];
		// The character stands at z 3 and the effect sits one unit nearer on z, hidden until the
		// option fires.
		Assert.Equal(new Vector3(1f, 2f, 2f), effect.transform.position);
		Assert.False(effect.gameObject.activeSelf);
		Assert.Equal("0", _labels[0].text);
		Assert.False(_labels[1].gameObject.activeSelf);
		Set(_char, "curHP", 300f);
		// PERFECT and GREAT count and GOOD does not, so the label reads 2; the third GREAT fires
		// HEAL01.
		Judge(ENoteResult.PERFECT, ENoteResult.GREAT, ENoteResult.GOOD);
		Assert.Equal("2", _labels[0].text);
		Judge(ENoteResult.GREAT);
		// 350 is 300 plus 50, which is 10% of the 500 maximum with value1 10.
		Assert.Equal(350f, _char.curHP);
		Assert.Equal("0", _labels[0].text);
		Assert.Equal("Skill", _char.currentAnimName);
		Assert.True(effect.isPlaying);
		Frames(2, 0.5f);
		// HEAL02 with value1 1 and value2 5 adds 5 after one second, here two half-second frames.
		Assert.Equal(355f, _char.curHP);
		Frames(10, 0.5f);
		Assert.False(effect.gameObject.activeSelf);
		Judge(ENoteResult.GREAT);
		player.ResetItemOptions();
		Assert.Equal("0", _labels[0].text);
		// After a reset the HEAL01 count is zero, so Play reports it cannot fire.
		Assert.False(player.Play(EItemOption.HEAL01));
	}

	[Theory]
	[InlineData(EItemOption.HEAL01, false, "0", "Skill")]
	[InlineData(EItemOption.HEAL01, true, "2", null)]
	[InlineData(EItemOption.DASH, false, "0", "Skill")]
	[InlineData(EItemOption.DASH, true, "2", null)]
	[InlineData(EItemOption.INVINCIBLE, false, "0", "Skill")]
	[InlineData(EItemOption.INVINCIBLE, true, "2", null)]
	public void CountingOptions_CountGreatOrBetter_ContinuousResetsOnWorse(EItemOption type, bool continuous, string count, string anim) {
		Scene(EStagePlayType.ESCAPE).InitItemOptions(new[] { Data(type, continuous: continuous) });
		Judge(ENoteResult.PERFECT, ENoteResult.GOOD, ENoteResult.GREAT, ENoteResult.GREAT);
		Assert.Equal(count, _labels[0].text);
		Assert.Equal(anim, _char.currentAnimName);
	}

	[Theory]
	[InlineData(EStagePlayType.ESCAPE, 2f)]
	[InlineData(EStagePlayType.CHASE, -2f)]
	[InlineData(EStagePlayType.NORMAL, 0f)]
	public void Dash03_StepsTheRunDistanceOnlyInEscapeAndChase(EStagePlayType stageType, float distance) {
		Scene(stageType).InitItemOptions(new[] { Data(EItemOption.DASH, count: 1, value1: 2) });
		Judge(ENoteResult.GREAT);
		Assert.Equal(distance, GameScript.Instance.runDistance);
		Assert.Equal("0", _labels[0].text);
	}

	[Fact]
	public void Heal02_HealsValue2EveryValue1Seconds_OnlyInPlayStates() {
		Scene().InitItemOptions(new[] { Data(EItemOption.HEAL02, value1: 2, value2: 30) });
		Set(_char, "curHP", 100f);
		Frames(3, 0.5f);
		Assert.Equal(100f, _char.curHP);
		Frames(1, 0.5f);
		Assert.Equal(130f, _char.curHP);
		GameScript.Instance.gameState = EGameState.PLAY_READY;
		Frames(8, 0.5f);
		Assert.Equal(130f, _char.curHP);
		GameScript.Instance.gameState = EGameState.ESCAPE_PLAY;
		Frames(4, 0.5f);
		Assert.Equal(160f, _char.curHP);
	}

	static MonsterBase Monster(EUnitType type) {
		MonsterBase monster = Make<MonsterBase>();
		Set(monster, "_unitType", type);
		monster.InitMonster(10f, 1f, 80f);
		return monster;
	}

	[Fact]
	public void Revive04_KillsWaitingNormalMonstersOnce_ThenHealsAfterTheNextDamage() {
		ItemOptionPlayer player = Scene();
		player.InitItemOptions(new[] { Data(EItemOption.REVIVE, value1: 20) });
		MonsterBase normal = Monster(EUnitType.NORMAL_MONSTER), leader = Monster(EUnitType.LEADER_MONSTER), judged = Monster(EUnitType.NORMAL_MONSTER);
		ReactionData reaction = new ReactionData(new KeyNoteSetData { noteSetData = new ENoteType[3], totalNoteCount = 3 }, EGameState.NORMAL_PLAY);
		reaction[0].reactionMonster = normal;
		reaction[1].reactionMonster = leader;
		reaction[2].reactionMonster = judged;
		reaction[2].reactionResult = ENoteResult.PERFECT;
		ReactionManager.Instance.reactionData = reaction;
		_char.StartCharge();
		Assert.True(player.Play(EItemOption.REVIVE));
		Assert.False(normal.gameObject.activeSelf);
		Assert.True(leader.gameObject.activeSelf && judged.gameObject.activeSelf);
		Assert.False(_char.isCharging);
		Assert.False(player.Play(EItemOption.REVIVE));
		// The first hit after firing takes 200 and gets back 100, 20% of 500 for value1 20, ending
		// at 400; the next hit is not healed.
		_char.CharacterDamaged(200f);
		Assert.Equal(400f, _char.curHP);
		Assert.Equal("400/500", _hpLabel.text);
		_char.CharacterDamaged(100f);
		Assert.Equal(300f, _char.curHP);
		player.ResetItemOptions();
		Assert.True(player.Play(EItemOption.REVIVE));
		player.ResetItemOptions();
		// After a second reset the option has not fired, so damage is not healed.
		_char.CharacterDamaged(100f);
		Assert.Equal(200f, _char.curHP);
	}

	[Fact]
	public void Invincible07_BlocksValue1Hits_ScalingAMirroredCharacterAndItsHud() {
		ItemOptionPlayer player = Scene();
		// A negative z scale is kept negative: doubling makes it -2 and the HUD gets the inverse
		// half scale so it does not grow with the character.
		_char.transform.localScale = new Vector3(1f, 1f, -1f);
		player.InitItemOptions(new[] { Data(EItemOption.INVINCIBLE, count: 1, value1: 2) });
		Judge(ENoteResult.GREAT);
		Frames(10);
		Assert.Equal(new Vector3(2f, 2f, -2f), _char.transform.localScale);
		Assert.Equal(new Vector3(0.5f, 0.5f, -0.5f), _hud.localScale);
		Judge(ENoteResult.GREAT);
		Assert.Equal("0", _labels[0].text);
		// With value1 2, two hits are blocked and each takes 0.5 off the scale; the third lands,
		// leaving 400 HP and the original scale.
		_char.CharacterDamaged(100f);
		Frames(10);
		Assert.Equal(500f, _char.curHP);
		Assert.Equal(new Vector3(1.5f, 1.5f, -1.5f), _char.transform.localScale);
		_char.CharacterDamaged(100f);
		_char.CharacterDamaged(100f);
		Frames(10);
		Assert.Equal(400f, _char.curHP);
		Assert.Equal(new Vector3(1f, 1f, -1f), _char.transform.localScale);
		Judge(ENoteResult.GREAT);
		Frames(2);
		// Resetting while the option may be active leaves the scale at its original value and
		// damage lands again.
		player.ResetItemOptions();
		Frames(10);
		Assert.Equal(new Vector3(1f, 1f, -1f), _char.transform.localScale);
		_char.CharacterDamaged(100f);
		Assert.Equal(300f, _char.curHP);
	}
}
