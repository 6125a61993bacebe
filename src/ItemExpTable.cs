/*
 * Parses the item exp CSV resource into a dictionary keyed by the pair of accrueExpType and level,
 * so one exp type holds one row per level.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Exp needed to level up, by (accrueExpType, level) (columns accrueExpType, level, levelUpExp).
/// </summary>
public class ItemExpTable {

	private Dictionary<Tuple<string, int>, TableDataDef.ItemExpData> _dataTable = new Dictionary<Tuple<string, int>, TableDataDef.ItemExpData>();

	public TableDataDef.ItemExpData this[string accrueExpType, int level] {
		get {
			TableDataDef.ItemExpData data;
			// The indexer builds a new key from the pair for each lookup; an empty type returns
			// null without building one.
			if(string.IsNullOrEmpty(accrueExpType) || !_dataTable.TryGetValue(Tuple.Create(accrueExpType, level), out data)) return null;
			return data;
		}
	}

	public ItemExpTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Item/ItemExp") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			// The first column is the exp type, so it also serves as the END check.
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.ItemExpData data = new TableDataDef.ItemExpData();
			data.accrueExpType	= id;
			data.level			= int.Parse(table[r, c++]);
			data.levelUpExp		= int.Parse(table[r, c++]);

			_dataTable.Add(Tuple.Create(data.accrueExpType, data.level), data);
		}
	}
}
