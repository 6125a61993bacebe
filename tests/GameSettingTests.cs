/*
 * Checks two things about GameSetting: the player and monster multipliers it picks for a dexterity
 * gap, and which sound sets its Awake preloads for the selected stage type and mode. Loads are
 * counted through AudioManager.
 */
using UnityEngine;
using Xunit;
using T = TypeDef.EStagePlayType;
using M = TypeDef.EStageMode;

public class GameSettingTests : SceneTest {
	[Theory]
	[InlineData(EDexterityGapType.ATB, -30f, 1.3f, 0.7f)]
	[InlineData(EDexterityGapType.ATB, 0f, 1f, 1f)]
	[InlineData(EDexterityGapType.ATB, 25f, 0.7f, 1.3f)]
	[InlineData(EDexterityGapType.NONE, 0f, 1f, 1f)]
	public void DexGapPointIsTheFirstEntryAtOrAboveTheGap(EDexterityGapType type, float gap, float player, float monster) {
		float playerPoint, monsterPoint;
		// At gap -30 the pair is 1.3 and 0.7, and at 25 it swaps to 0.7 and 1.3. A NONE type at
		// gap 0 gives 1 and 1.
		Make<GameSetting>().GetDexGapPoint(type, gap, out playerPoint, out monsterPoint);
		Assert.Equal(player, playerPoint);
		Assert.Equal(monster, monsterPoint);
	}

	// Awake preloads the note sounds for boss stages, the dash sounds for challenge and run stages.
	[Theory]
	[InlineData(T.BOSS, M.CHALLENGE, 1, 0)]
	[InlineData(T.GUARDIAN_BATTLE, M.GUARDIAN_BATTLE, 1, 0)]
	[InlineData(T.NORMAL, M.CHALLENGE, 0, 1)]
	[InlineData(T.CHASE, M.NORMAL, 0, 1)]
	[InlineData(T.DEFENCE, M.NORMAL, 0, 0)]
	[InlineData(null, M.NORMAL, 0, 0)]
	public void AwakePreloadsTheSoundsOfTheStageType(T? type, M mode, int noteLoads, int dashLoads) {
		// A null type leaves no stage selected.
		if(type != null) { PlayInfomation.Instance.SetSelectStage(new TableDataDef.StageData { stageType = type.Value, stageMode = mode }); }
		// Created inactive so the sound fields are set before Awake runs when it is switched on.
		GameSetting setting = MakeInactive<GameSetting>();
		AudioClip note = Sound(setting, "_noteAlphaOnSound"), dash = Sound(setting, "_dashMissSound");
		setting.gameObject.SetActive(true);
		Assert.Equal(noteLoads, AudioManager.Instance.SoundLoadCount(note));
		Assert.Equal(dashLoads, AudioManager.Instance.SoundLoadCount(dash));
	}

	static AudioClip Sound(GameSetting setting, string field) {
		// A tiny clip whose only role is to be counted by AudioManager.
		AudioClip clip = AudioClip.Create(field, 100, 1, 100, false);
		Host.Set(setting, field, new AudioData { audioClips = new[] { clip } });
		return clip;
	}
}
