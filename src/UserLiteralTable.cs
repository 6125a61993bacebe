using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Global tuning values by key (columns key, value).
/// </summary>
public class UserLiteralTable {

	private Dictionary<string, string> _dataTable = new Dictionary<string, string>();

	// Cap on the extra guardian skill slots a player can buy.
	public int GBattleMaxSkillSlot { get { return int.Parse(_dataTable["GBattleMaxSkillSlot"]); } }

	public UserLiteralTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Common/UserLiteral") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string key = table[r, c++].Trim();
			if(key.ToUpper() == "END") break;

			_dataTable.Add(key, table[r, c++].Trim());
		}
	}
}
