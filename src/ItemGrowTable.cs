using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Growth factors per level by growStatType (columns growStatType, attack, hp, dexterity,
/// defencePoint).
/// </summary>
public class ItemGrowTable {

	private Dictionary<string, TableDataDef.ItemGrowData> _dataTable = new Dictionary<string, TableDataDef.ItemGrowData>();

	public TableDataDef.ItemGrowData this[string growStatType] {
		get {
			TableDataDef.ItemGrowData data;
			if(string.IsNullOrEmpty(growStatType) || !_dataTable.TryGetValue(growStatType, out data)) return null;
			return data;
		}
	}

	/// <summary>
	/// A guardian's stats at a level: each level-1 stat times its growth factor^(level-1), floored,
	/// as GuardianInfo.guardianDefaultDP computes the DP. All 0 without a growth row.
	/// </summary>
	public void GuardianStatus(TableDataDef.GuardianData guardianData, int level, out int atk, out int hp, out int dex, out int dp) {
		atk = hp = dex = dp = 0;

		TableDataDef.ItemGrowData grow = this[guardianData.growStatType];
		if(grow == null) return;

		atk	= Mathf.FloorToInt(guardianData.defaultATK * Mathf.Pow(grow.attack, level - 1));
		hp	= Mathf.FloorToInt(guardianData.defaultHP * Mathf.Pow(grow.hp, level - 1));
		dex	= Mathf.FloorToInt(guardianData.defaultDEX * Mathf.Pow(grow.dexterity, level - 1));
		dp	= Mathf.FloorToInt(guardianData.defaultDefencePoint * Mathf.Pow(grow.defencePoint, level - 1));
	}

	public ItemGrowTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Item/ItemGrow") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.ItemGrowData data = new TableDataDef.ItemGrowData();
			data.growStatType	= id;
			data.attack			= float.Parse(table[r, c++]);
			data.hp				= float.Parse(table[r, c++]);
			data.dexterity		= float.Parse(table[r, c++]);
			data.defencePoint	= float.Parse(table[r, c++]);

			_dataTable.Add(data.growStatType, data);
		}
	}
}
