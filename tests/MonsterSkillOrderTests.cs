/*
 * Feeds boss skill script lines to MonsterSkillOrder.GenerateSkillInfo and checks the resulting
 * MonsterSkillInfo. Each line is a key, "=", then comma-separated values. Spaces around the
 * separators and lower-case keys and values are accepted. Repeated NOTEPLAY lines add to the
 * note-play list rather than replacing it.
 */
using Xunit;
using TypeDef;

public class MonsterSkillOrderTests : SceneTest {
	/// <summary>
	/// Parses a fresh component's script with no other setup.
	/// </summary>
	static MonsterSkillInfo Generate(params string[] script) {
		MonsterSkillOrder order = Make<MonsterSkillOrder>();
		order.orderScript = script;
		return order.GenerateSkillInfo();
	}

	[Fact]
	public void BossSkillScriptBuildsSkillInfo() {
		MonsterSkillInfo info = Generate(
			"CON = 3, 5",
			"CONHP=50,20",
			"TYPE=NOTE_CONNECTION,BACKENTRANCE,MS_N001,MS_N002",
			"NOTESET=6,4",
			"NOTEPLAY=DIRECTION_CHANGE,FAST_DASH,1.5",
			"NOTEPLAY=OBSTRUCTION,30",
			"noteplay=translucent");

		// "CON = 3, 5" fills defenceCount with exactly two entries, and CONHP fills hpCondition
		// the same way.
		Assert.Equal(new[] { 3, 5 }, new[] { info.defenceCount[0], info.defenceCount[1] });
		Assert.Equal(2, info.defenceCount.size);
		Assert.Equal(new[] { 50, 20 }, new[] { info.hpCondition[0], info.hpCondition[1] });
		Assert.Equal(EBossSkillType.NOTE_CONNECTION, info.skillType);
		// A TYPE line that gives an appear type and two stat ids leaves attackRate at 1.
		Assert.Equal(1f, info.attackRate);
		Assert.Equal(EMonsterAppearType.BACKENTRANCE, info.monsterAppearType);
		Assert.Equal("MS_N001", info.monsterNormalStatID);
		Assert.Equal("MS_N002", info.monsterHardStatID);
		Assert.Equal(6, info.noteSpawnCount);
		Assert.Equal(4, info.notePlayCount);
		Assert.Equal(3, info.notePlayTypes.size);
		Assert.Equal(new[] { EBossSkillNotePlay.DIRECTION_CHANGE, EBossSkillNotePlay.OBSTRUCTION, EBossSkillNotePlay.TRANSLUCENT },
			new[] { info.notePlayTypes[0], info.notePlayTypes[1], info.notePlayTypes[2] });
		Assert.Equal(EBossPositionChange.FAST_DASH, info.positionChangeType);
		// DIRECTION_CHANGE's extra fields set the position change type and its time, and
		// OBSTRUCTION's field sets the angle.
		Assert.Equal(1.5f, info.positionChangeTime);
		Assert.Equal(30f, info.obstructionAngle);
	}

	// A short NOTE_CONNECTION line gives a percentage; CONDITION_SATISFY rates are used as written.
	[Theory]
	[InlineData("TYPE=NOTE_CONNECTION,50", EBossSkillType.NOTE_CONNECTION, 0.5f, EBossSkillCondition.NONE, 0f)]
	[InlineData("TYPE=CONDITION_SATISFY,NOTE_GREAT,30,2", EBossSkillType.CONDITION_SATISFY, 2f, EBossSkillCondition.NOTE_GREAT, 30f)]
	public void TypeLineSetsRates(string line, EBossSkillType type, float attackRate, EBossSkillCondition condition, float conditionRate) {
		// A TYPE line given after a CON line; "NOTE_CONNECTION,50" becomes 0.5.
		MonsterSkillInfo info = Generate("CON=1", line);
		Assert.Equal(type, info.skillType);
		Assert.Equal(attackRate, info.attackRate);
		Assert.Equal(condition, info.conditionType);
		Assert.Equal(conditionRate, info.conditionRate);
		// With no appear type or stat id given, these stay null and NORMAL.
		Assert.Null(info.monsterNormalStatID);
		Assert.Equal(EMonsterAppearType.NORMAL, info.monsterAppearType);
	}

	[Fact]
	public void DirectionChangeWithoutBothFieldsKeepsNoPositionChange() {
		// DIRECTION_CHANGE given a type but no time still adds the note play, but the position
		// change stays NONE.
		MonsterSkillInfo info = Generate("CONHP=30", "NOTEPLAY=DIRECTION_CHANGE,BLINK");
		Assert.Equal(EBossSkillNotePlay.DIRECTION_CHANGE, info.notePlayTypes[0]);
		Assert.Equal(EBossPositionChange.NONE, info.positionChangeType);
	}
}
