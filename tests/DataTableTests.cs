/*
 * Checks the tables DataManager builds from the CSV assets, field by field, then how a single
 * table reads an asset swapped in with Host.AddAsset: rows after an End line are ignored and a
 * repeated id throws.
 */
using System;
using UnityEngine;
using Xunit;
using TypeDef;

public class DataTableTests : SceneTest {
	[Fact]
	public void DataManagerBuildsEveryTableFromItsCsv() {
		DataManager dm = DataManager.Instance;

		TableDataDef.GuardianBattleDropObjectData smoke = dm.guardianBattleDropObjectTable["DO002"];
		Assert.Equal(new object[] { "DropObject_Smoke", "T1Z2S5", 45f, "G500", 8, 2, "1302", "1352", "UI_Smoke" },
			new object[] { smoke.objectPrefab, smoke.adventStage, smoke.angle, smoke.needCost, smoke.needDefencePoint, smoke.difficult, smoke.nameID, smoke.descID, smoke.uiImange });
		// For DO001 both fields read back as null.
		Assert.Null(dm.guardianBattleDropObjectTable["DO001"].adventStage);
		Assert.Null(dm.guardianBattleDropObjectTable["DO001"].needCost);

		RaidBossTable raid = dm.raidBossTable;
		TableDataDef.RaidBossData titan2 = raid["R001", 2];
		Assert.Equal(new object[] { "Raid_Titan", "MS_B001", "1401", 2000, 15, 10, 20, 300f, 60f, 4, "RW_R001_2", "Icon_Titan", "Portrait_Titan" },
			new object[] { titan2.stagePrefab, titan2.statID, titan2.nameID, titan2.summonGold, titan2.needAP, titan2.summonLevel, titan2.needLevel, titan2.limitTime, titan2.rejoinTime, titan2.joinUserCount, titan2.rewardID, titan2.iconName, titan2.portraitName });
		// Rows are keyed by id and level; a level with no row gives null.
		Assert.Null(raid["R001", 3]);
		Assert.Equal(new[] { "R001", "R002" }, raid.raidBossIDList);
		Assert.Equal(2, raid.maxRaidBossLv["R001"]);
		Assert.Equal(1, raid.maxRaidBossLv["R002"]);
		// The index counts rows in order from zero: R001 levels 1 and 2 are 0 and 1, so 2 is R002
		// and 3 is past the end.
		Assert.Equal("R002", raid.GetDataOfIndex(2).raidID);
		Assert.Null(raid.GetDataOfIndex(3));

		Assert.Equal(5, dm.challengeTable.GetStatUpCount(null));
		Assert.Equal(4, dm.dungeonTable.zoneDungeonTable.Count);
		Assert.Null(dm.itemExpTable["EXP_GUARDIAN", 6]);

		int atk, hp, dex, dp;
		dm.itemGrowTable.GuardianStatus(dm.guardianLiteralTable["G001"], 3, out atk, out hp, out dex, out dp);
		Assert.Equal(new[] { 60, 1210, 22, 121 }, new[] { atk, hp, dex, dp });
		Assert.Equal("Lowers the damage taken.", dm.guardianSkillSetTable["GS002"].GetDecStr());
		Assert.Equal(new[] { -10f, 0f, 10f }, Array.ConvertAll(dm.dexterityGapTable[EDexterityGapType.DASH], v => v.dexterityGap));
		Assert.Equal(3, dm.characterSkillLevelTable.MaxSkillLv(ECharacterJob.KNIGHT, "SK_K01"));
		Assert.Null(dm.GetItemData("EQ_X001"));

		Assert.Equal("Cancel", dm.stringTable["99"]);
		// Switching the language makes the same key read the Spanish text; a key with no row gives
		// null.
		PlayInfomation.Instance.languageType = ELanguageType.ES;
		Assert.Equal("Cancelar", dm.stringTable["99"]);
		Assert.Equal("Sí", dm.stringTable["Btn_Text115"]);
		Assert.Null(dm.stringTable["98"]);
	}

	// Looks a row up by id in a table built from the asset at path.
	static object Lookup(string path, string id) {
		// Each call builds a new table, so it reads whichever asset is registered at that moment.
		switch(path) {
		case "DataTable/GBattle/GBattleInterruptSkillSet": return new GuardianBattleDropObjectTable()[id];
		case "DataTable/Mode/Raid": return new RaidBossTable()[id, 1];
		default: return new StringTable()[id];
		}
	}

	[Theory]
	[InlineData("DataTable/GBattle/GBattleInterruptSkillSet", "A1,Obj,NONE,30,NONE,5,1,1301,1351,UI")]
	[InlineData("DataTable/Mode/Raid", "A1,Raid,1,MS_B001,1401,1000,10,5,10,300,60,4,RW,Icon,Face")]
	[InlineData("DataTable/Common/String", "A1,Yes,Sí,Sim")]
	public void TableLoadStopsAtEndAndRejectsDuplicateIds(string path, string row) {
		// Two header lines come before the data.
		string head = "id\ntype\n";
		// The B1 row follows End, so it is never read even though it is otherwise valid.
		Host.AddAsset(path, new TextAsset(head + row + "\nEnd\n" + row.Replace("A1", "B1") + "\n"));
		Assert.NotNull(Lookup(path, "A1"));
		Assert.Null(Lookup(path, "B1"));
		Assert.Null(Lookup(path, "C1"));
		Assert.Null(Lookup(path, ""));
		Assert.Null(Lookup(path, null));

		// The same row twice makes the lookup throw ArgumentException.
		Host.AddAsset(path, new TextAsset(head + row + "\n" + row));
		Assert.Throws<ArgumentException>(() => Lookup(path, "A1"));
	}
}
