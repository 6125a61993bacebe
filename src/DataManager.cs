/*
 * Creates every data table in Awake and exposes each one through a property with a private setter.
 * The item table stays private and is reached only through GetItemData. Each constructor parses
 * its sheet at once, so all loading cost falls in Awake, and no setter here is called anywhere
 * else.
 */
using UnityEngine;

/// <summary>
/// Holds the data tables, each built once in Awake from its CSV under Resources/DataTable/.
/// </summary>
public class DataManager : SingletonBase<DataManager> {

	/// <summary>
	/// These stay null until this Awake has run. Unity does not fix the Awake order between
	/// objects, so another component's Awake may see null.
	/// </summary>
	public StringTable stringTable { get; private set; }
	public MonsterStatTable monsterStatTable { get; private set; }
	public ChallengeMonStatTable challengeMonStatTable { get; private set; }
	public ChallengeTable challengeTable { get; private set; }
	public DungeonTable dungeonTable { get; private set; }
	public DungeonRewardTable dungeonRewardTable { get; private set; }
	public ItemExpTable itemExpTable { get; private set; }
	public ItemGrowTable itemGrowTable { get; private set; }
	public GuardianSkillSetTable guardianSkillSetTable { get; private set; }
	public GuardianLiteralTable guardianLiteralTable { get; private set; }
	public GuardianBattleDropObjectTable guardianBattleDropObjectTable { get; private set; }
	public RaidBossTable raidBossTable { get; private set; }
	public UserLiteralTable userLiteralTable { get; private set; }
	public GameItemTable gameItemTable { get; private set; }
	public DexterityGapTable dexterityGapTable { get; private set; }
	public CharacterSkillLevelTable characterSkillLevelTable { get; private set; }

	private ItemTable _itemTable;

	/// <summary>
	/// The tables are built in the listed order. If one constructor throws, the assignments after
	/// it never run and those properties stay null.
	/// </summary>
	void Awake() {
		stringTable						= new StringTable();
		monsterStatTable				= new MonsterStatTable();
		challengeMonStatTable			= new ChallengeMonStatTable();
		challengeTable					= new ChallengeTable();
		dungeonTable					= new DungeonTable();
		dungeonRewardTable				= new DungeonRewardTable();
		itemExpTable					= new ItemExpTable();
		itemGrowTable					= new ItemGrowTable();
		guardianSkillSetTable			= new GuardianSkillSetTable();
		guardianLiteralTable			= new GuardianLiteralTable();
		guardianBattleDropObjectTable	= new GuardianBattleDropObjectTable();
		raidBossTable					= new RaidBossTable();
		userLiteralTable				= new UserLiteralTable();
		gameItemTable					= new GameItemTable();
		dexterityGapTable				= new DexterityGapTable();
		characterSkillLevelTable		= new CharacterSkillLevelTable();
		_itemTable						= new ItemTable();
	}

	// Equipment row by item id, null when unknown.
	public TableDataDef.ItemTableData GetItemData(string itemID) {
		return _itemTable[itemID];
	}
}
