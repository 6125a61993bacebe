/*
 * Parses the dungeon reward CSV resource in the constructor into a dictionary keyed by stage id,
 * which the indexer reads back; each row holds exp, gold, a common reward list and one list per
 * job.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Dungeon rewards by stage id (columns stageID, clearExp, clearGold, commonReward, then one column
/// of item ids per ECharacterJob: KNIGHT, WIZARD, THIEF). List cells separate entries with '|'.
/// </summary>
public class DungeonRewardTable {

	private Dictionary<string, TableDataDef.DungeonRewardData> _dataTable = new Dictionary<string, TableDataDef.DungeonRewardData>();

	public TableDataDef.DungeonRewardData this[string stageID] {
		get {
			TableDataDef.DungeonRewardData data;
			if(string.IsNullOrEmpty(stageID) || !_dataTable.TryGetValue(stageID, out data)) return null;
			return data;
		}
	}

	public DungeonRewardTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Dungeon/DungeonReward") as TextAsset).text);

		// Rows below index 2 are skipped; reading stops at a first cell of END in any case, or at
		// the last row.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.DungeonRewardData data = new TableDataDef.DungeonRewardData();
			data.stageID		= id;
			data.clearExp		= int.Parse(table[r, c++]);
			data.clearGold		= int.Parse(table[r, c++]);
			data.commonReward	= SplitList(table[r, c++]);

			data.jobReward = new Dictionary<TypeDef.ECharacterJob, string[]>();
			// Job lists start at column 4, so job value j reads column 4 + j.
			for(TypeDef.ECharacterJob job = 0; job < TypeDef.ECharacterJob.MAX; ++job)
				data.jobReward.Add(job, SplitList(table[r, c++]));

			_dataTable.Add(data.stageID, data);
		}
	}

	private static string[] SplitList(string cell) {
		// "a| b||c" gives a, b, c; an empty cell gives an empty array.
		string[] list = cell.Split(new char[]{'|'}, System.StringSplitOptions.RemoveEmptyEntries);
		for(int i = 0; i < list.Length; ++i)
			list[i] = list[i].Trim();
		return list;
	}
}
