using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Challenge progress: stat-up count per monster stat id (columns monStatID, statUpCount).
/// </summary>
public class ChallengeTable {

	private Dictionary<string, int> _statUpCounts = new Dictionary<string, int>();

	// The count of one stat id (0 when unknown), or the sum over all for null.
	public int GetStatUpCount(string monStatID) {
		if(monStatID == null) {
			int total = 0;
			foreach(int count in _statUpCounts.Values)
				total += count;
			return total;
		}

		int statUpCount;
		_statUpCounts.TryGetValue(monStatID, out statUpCount);
		return statUpCount;
	}

	public ChallengeTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Mode/Challenge") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			_statUpCounts.Add(id, int.Parse(table[r, c++]));
		}
	}
}
