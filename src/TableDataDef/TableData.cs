/*
 * Plain row classes with public fields, each holding one row of one of the game's data tables;
 * GuardianSkillData alone adds logic, resolving its description text through DataManager's string
 * table. DungeonStageData derives from StageData, so a dungeon row also holds the stage mode, play
 * type, defence type, stage prefab, monster stat id and note interval. Rows point at each other
 * and at the string table only through string ids such as nameID, descID, statID and rewardID,
 * never through object references.
 */
using System.Collections.Generic;

// Rows of the CSV data tables. Fields that a table loads are listed in its column order.
namespace TableDataDef
{
	/// <summary>
	/// Shared stage settings; monStatID is a string id, not a reference to a stat row.
	/// </summary>
	public class StageData
	{
		public TypeDef.EStageMode		stageMode;
		public TypeDef.EStagePlayType	stageType;
		public TypeDef.EDefenceType		defenceType;
		public string					stagePrefab;	// under Resources/Stage/
		public string					monStatID;
		public float					noteInterval;
	}

	// Zone dungeon row: stageID "T{w}Z{z}ZD{m}", unlocked by clearing linkTarget with starGoal stars.
	public class DungeonStageData : StageData
	{
		public string	stageID;
		public string	nameID;
		public string	image;
		public string	linkTarget;
		public int		starGoal;
		public int		costAP;
	}

	public class DungeonRewardData
	{
		public string	stageID;
		public int		clearExp;
		public int		clearGold;
		public string[]	commonReward;	// cost strings
		/// <summary>
		/// One string array of item ids per character job, whereas commonReward is a single flat
		/// array that applies to every job.
		/// </summary>
		public Dictionary<TypeDef.ECharacterJob, string[]>	jobReward;	// item ids per job
	}

	public class ChallengeMonStat
	{
		public string	id;
		public float	defaultHP;
		public float	defaultATK;
		public float	defaultDEX;
		public float	increaseHP;
		public float	increaseATK;
		public float	increaseDEX;
		public float	increaseMaxHP;
		public float	increaseMaxATK;
		public float	increaseMaxDEX;
	}

	public class MonsterStat
	{
		public string	id;
		public float	hp;
		public float	atack;
		public float	dex;
	}

	// Growth factor per level of each stat.
	public class ItemGrowData
	{
		/// <summary>
		/// One growStatType with its four growth factors forms a row; GuardianData carries a field
		/// of the same name.
		/// </summary>
		public string	growStatType;
		public float	attack;
		public float	hp;
		public float	dexterity;
		public float	defencePoint;
	}

	public class ItemExpData
	{
		/// <summary>
		/// A row pairs an accrueExpType and a level with levelUpExp; GuardianData and
		/// MelodyBallData carry an accrueExpType field too.
		/// </summary>
		public string	accrueExpType;
		public int		level;
		public int		levelUpExp;
	}

	public class GuardianData
	{
		public string	id;
		public string	nameID;
		public string	prefab;		// under Resources/Guardian/
		public string	detailIcon;
		public int		grade;
		public int		rare;
		public int		maxLevel;
		public string	accrueExpType;
		public string	growStatType;
		// stats at level 1
		public int		defaultATK;
		public int		defaultHP;
		public int		defaultDEX;
		public int		defaultDefencePoint;
	}

	public class GuardianSkillData
	{
		public string	id;
		public string	nameID;
		public string	descID;
		public int		needDefencePoint;

		/// <summary>
		/// Reads the text for descID from DataManager's string table on each call, so it returns
		/// whatever that table holds at the time.
		/// </summary>
		public string GetDecStr()
		{
			return DataManager.Instance.stringTable[descID];
		}
	}

	public class GuardianBattleDropObjectData
	{
		public string	id;
		public string	objectPrefab;
		public string	adventStage;
		public float	angle;
		public string	needCost;
		public int		needDefencePoint;
		public int		difficult;
		public string	nameID;
		public string	descID;
		public string	uiImange;
	}

	public class GuardianBattleStageData
	{
		public string	nameID;
		public int		needDefencePoint;
		public string	stagePrefab;	// under Resources/StageResource/
	}

	public class MelodyBallData
	{
		public string	nameID;
		public int		grade;
		public int		rare;
		public int		maxLevel;
		public string	accrueExpType;
		public int		needDefencePoint;
		public string	BGMPrefab;		// under Resources/Sound/BGM/
		public int		BPM;
		public int		TPN;
		public float	noteSpeed;
		/// <summary>
		/// One string per note level; the array length comes from the table row, not from this
		/// class.
		/// </summary>
		public string[]	noteLevel;
	}

	public class ItemTableData
	{
		public string	id;
		public int		grade;
		public string	invenResName;
		public string	detailResName;
	}

	public class CostumeData
	{
	}

	public class CharSkillData
	{
		public string	skillID;
		public string	iconName;
	}

	public class CharSkillLevelData
	{
		public TypeDef.ECharacterJob	job;
		public string	skillID;
		public int		level;
		public int		unlockLevel;
		public int		unlockGold;
	}

	public class GameItemData
	{
		public string	id;
		public TypeDef.EProductType	productType;
		public string	cost;
	}

	public class RaidBossData
	{
		public string	raidID;
		public string	stagePrefab;
		public int		raidLevel;
		public string	statID;
		public string	nameID;
		public int		summonGold;
		public int		needAP;
		public int		summonLevel;
		public int		needLevel;
		public float	limitTime;
		public float	rejoinTime;
		public int		joinUserCount;
		public string	rewardID;
		public string	iconName;
		public string	portraitName;
	}
}
