/*
 * Reads the MonsterStat CSV resource in the constructor and keeps one stat row per trimmed id,
 * answered by the indexer.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Monster stats by stat id (columns id, hp, atack, dex).
/// </summary>
public class MonsterStatTable {

	private Dictionary<string, TableDataDef.MonsterStat> _dataTable = new Dictionary<string, TableDataDef.MonsterStat>();

	public TableDataDef.MonsterStat this[string statID] {
		get {
			TableDataDef.MonsterStat data;
			// Both a missing id and one not in the sheet give null rather than throwing.
			if(string.IsNullOrEmpty(statID) || !_dataTable.TryGetValue(statID, out data)) return null;
			return data;
		}
	}

	public MonsterStatTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Monster/MonsterStat") as TextAsset).text);

		// Data starts at row 2, and an END id, whatever its case, stops reading before any later
		// rows.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.MonsterStat data = new TableDataDef.MonsterStat();
			data.id		= id;
			// float.Parse throws on an empty or non-numeric cell, so hp, atack and dex must all be
			// filled.
			data.hp		= float.Parse(table[r, c++]);
			data.atack	= float.Parse(table[r, c++]);
			data.dex	= float.Parse(table[r, c++]);

			// A second row with the same id makes Add throw.
			_dataTable.Add(data.id, data);
		}
	}
}
