/*
 * Reads the challenge monster stat CSV once, at construction, into a map keyed by stat id, and
 * then serves lookups through the indexer. Fields are read in a fixed column order, so a column
 * added or moved in the sheet shifts every later field.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Challenge monster stats by stat id: base values, growth factor per stat-up and caps
/// (columns id, defaultHP, defaultATK, defaultDEX, increaseHP, increaseATK, increaseDEX,
/// increaseMaxHP, increaseMaxATK, increaseMaxDEX).
/// </summary>
public class ChallengeMonStatTable {

	private Dictionary<string, TableDataDef.ChallengeMonStat> _dataTable = new Dictionary<string, TableDataDef.ChallengeMonStat>();

	public TableDataDef.ChallengeMonStat this[string monStatID] {
		get {
			TableDataDef.ChallengeMonStat data;
			// The null-or-empty test must come first because TryGetValue throws on a null key; an
			// unknown id also gives null.
			if(string.IsNullOrEmpty(monStatID) || !_dataTable.TryGetValue(monStatID, out data)) return null;
			return data;
		}
	}

	public ChallengeMonStatTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Mode/ChallengeMonStat") as TextAsset).text);

		// Rows 0 and 1 are skipped. An id of "END", in any case, stops reading, so rows below it
		// are ignored.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.ChallengeMonStat data = new TableDataDef.ChallengeMonStat();
			data.id				= id;
			data.defaultHP		= float.Parse(table[r, c++]);
			data.defaultATK		= float.Parse(table[r, c++]);
			data.defaultDEX		= float.Parse(table[r, c++]);
			data.increaseHP		= float.Parse(table[r, c++]);
			data.increaseATK	= float.Parse(table[r, c++]);
			data.increaseDEX	= float.Parse(table[r, c++]);
			data.increaseMaxHP	= float.Parse(table[r, c++]);
			data.increaseMaxATK	= float.Parse(table[r, c++]);
			data.increaseMaxDEX	= float.Parse(table[r, c++]);

			// A repeated id makes Add throw, which aborts the whole constructor.
			_dataTable.Add(data.id, data);
		}
	}
}
