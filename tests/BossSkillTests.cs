using System.Reflection;
using UnityEngine;
using Xunit;

public class BossSkillTests : SceneTest {
	GameObject _runtimeRoot;
	BossMonster _boss;

	// A boss stage loaded by StageManager, the note line, the player and the boss.
	void BossStage(float checkX, float playerAttackX, bool monsters = true) {
		GameSetting gs = MakeInactive<GameSetting>();
		_runtimeRoot = new GameObject("RuntimeRoot");
		Set(gs, "_runtimeGORoot", _runtimeRoot);
		gs.gameObject.SetActive(true);
		Make<tk2dCamera>();
		PlayInfomation.Instance.topmostUI = MakeInactive<TopmostUI>();
		Set(Make<KeyNoteManager>(), "_noteCheckPointX", checkX);
		CharacterBase character = Make<CharacterBase>();
		Set(character, "_bossBattleAttackPosX", playerAttackX);
		PlayerCharacter player = MakeInactive<PlayerCharacter>();
		Set(player, "_character", character);
		player.gameObject.SetActive(true);
		_boss = Make<BossMonster>();
		_boss.transform.position = new Vector3(9f, 0f, 5f);
		Set(_boss, "_bossBattleAttackPosX", 7f);
		Set(_boss, "_backPositionX", 11f);
		Set(_boss, "_centerHeight", 2f);

		GameObject stage = new GameObject("Stage");
		Host.AddAsset("Stage/BossStage", stage);
		StageInfo info = stage.AddComponent<StageInfo>();
		BGMSetting bgm = stage.AddComponent<BGMSetting>();
		Set(bgm, "_bgm", AudioClip.Create("bgm", 44100, 1, 44100, false));
		Set(bgm, "_maxValidNoteCount", 1);
		Set(info, "_stageBGMSetting", bgm);
		Set(info, "_stageMonsters", monsters ? new MonsterBase[] { MakePrefab<MonsterBase>("Mon") } : new MonsterBase[0]);
		Make<StageManager>().InitStage(new TableDataDef.StageData { stageType = TypeDef.EStagePlayType.BOSS, stagePrefab = "BossStage", monStatID = "MS_B001" });
	}

	// A NORMAL helper spawns reactionTime away from the note line (side by the line's half of the
	// screen) and walks to the player at the monster speed, crossing the line after reactionTime.
	[Theory]
	[InlineData(3f, 1f, 5f)]
	[InlineData(8f, 11f, 6f)]
	public void NormalHelperCrossesTheNoteLineAfterTheReactionTime(float checkX, float playerAttackX, float spawnX) {
		BossStage(checkX, playerAttackX);
		BossSkillSpawnManager spawner = new BossSkillSpawnManager(_boss, "MS_N002", TypeDef.EMonsterAppearType.NORMAL);

		MonsterBase monster = spawner.GetMonsterSpawn(1f);

		Assert.True(monster.gameObject.activeSelf);
		Assert.Equal(200f, monster.curHP);
		Assert.Equal(new Vector3(spawnX, 0f, 4f), monster.transform.position);
		Frames(10);
		Assert.Equal(checkX, monster.transform.position.x, 3);
		Frames(20);
		Assert.Equal(playerAttackX, monster.transform.position.x, 3);
	}

	// Other appear types start between the boss's attack and back positions.
	[Fact]
	public void OtherAppearTypesComeFromBehindTheBoss() {
		BossStage(3f, 1f);
		MonsterBase monster = new BossSkillSpawnManager(_boss, "MS_N001", TypeDef.EMonsterAppearType.BACKENTRANCE).GetMonsterSpawn(1f);

		float startX = monster.transform.position.x;
		Assert.InRange(startX, 7f, 11f);
		Assert.Equal(4f, monster.transform.position.z);
		Frames(Mathf.FloorToInt((startX - 1f) / 2f * 10f));
		Assert.True(monster.transform.position.x > 1f);
		Frames(2);
		Assert.Equal(1f, monster.transform.position.x, 3);
	}

	// A known stat on a stage with no monsters to spare gives the boss as well.
	[Theory]
	[InlineData("MS_X999", true)]
	[InlineData("MS_N001", false)]
	public void UnknownStatOrNoMonsterGivesTheBossItself(string statID, bool monsters) {
		BossStage(3f, 1f, monsters);
		Assert.Same(_boss, new BossSkillSpawnManager(_boss, statID, TypeDef.EMonsterAppearType.NORMAL).GetMonsterSpawn(1f));
	}

	static void SetField(object target, System.Type type, string field, object value) {
		type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// One of the animation names, the effect hidden at the boss centre, the sound loaded until release.
	[Fact]
	public void SkillResourcesAreSetUpAndReleased() {
		BossStage(3f, 1f);
		AudioClip sound = AudioClip.Create("roar", 44100, 1, 44100, false);
		SkillResInfo res = new SkillResInfo { animName = "Attack1, Attack2", sound = sound };
		SetField(res, typeof(SkillResInfo), "_effect", MakePrefab<ParticleSystem>("Fx"));

		res.InitSkillRes(new TypeDef.MonsterSkillInfo());
		res.EffectSetting(_boss);

		Assert.Contains(res.skillAnimName, new[] { "Attack1", "Attack2" });
		ParticleSystem effect = res.skillEffect;
		Assert.False(effect.gameObject.activeSelf);
		Assert.Same(_runtimeRoot.transform, effect.transform.parent);
		Assert.Equal(new Vector3(9f, 2f, 5f), effect.transform.position);
		Assert.Equal(1, AudioManager.Instance.SoundLoadCount(sound));
		res.ReleaseSkillRes();
		Assert.True(effect == null);
		Assert.Equal(0, AudioManager.Instance.SoundLoadCount(sound));
	}

	// Chained-note skills take a fresh pooled effect per setting, others reuse one copy; both at a named
	// point of the boss, destroyed on release.
	[Theory]
	[InlineData(TypeDef.EBossSkillType.NOTE_CONNECTION, false)]
	[InlineData(TypeDef.EBossSkillType.CONDITION_SATISFY, true)]
	public void ChainedSkillsPoolTheirEffects(TypeDef.EBossSkillType skillType, bool sameCopy) {
		BossStage(3f, 1f);
		Transform mouth = new GameObject("Mouth").transform;
		mouth.parent = _boss.transform;
		mouth.localPosition = new Vector3(-1f, 1f, 0f);
		SkillResInfoWithAttackType res = new SkillResInfoWithAttackType { effectPosName = "Mouth" };
		SetField(res, typeof(SkillResInfo), "_effect", MakePrefab<ParticleSystem>("Fx"));
		SetField(res, typeof(SkillResInfoWithAttackType), "_hitEffect", MakePrefab<ParticleSystem>("HitFx"));
		TypeDef.MonsterSkillInfo skill = new TypeDef.MonsterSkillInfo { skillType = skillType };
		res.InitSkillRes(skill);
		res.InitSkillRes(skill);
		Assert.Equal(sameCopy ? 2 : 0, _runtimeRoot.transform.childCount); // effect and hit effect, made once

		res.EffectSetting(_boss);
		ParticleSystem first = res.skillEffect;
		first.gameObject.SetActive(true); // playing
		res.EffectSetting(_boss);

		Assert.Equal(sameCopy, first == res.skillEffect);
		Assert.Same(mouth, res.skillEffect.transform.parent);
		Assert.Equal(new Vector3(8f, 1f, 5f), res.skillEffect.transform.position);
		Assert.NotNull(res.skillHitEffect);
		res.ReleaseSkillRes();
		Frames(1);
		Assert.True(first == null);
	}
}
