/*
 * Parses the guardian skill CSV resource into a dictionary keyed by skill id.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Guardian skills by skill id (columns id, nameID, descID, needDefencePoint).
/// </summary>
public class GuardianSkillSetTable {

	private Dictionary<string, TableDataDef.GuardianSkillData> _dataTable = new Dictionary<string, TableDataDef.GuardianSkillData>();

	public TableDataDef.GuardianSkillData this[string skillID] {
		get {
			TableDataDef.GuardianSkillData data;
			// Returning null for an empty id lets GBattleSettingSkillSelector.skillNeedDP count an
			// empty slot as 0 DP.
			if(string.IsNullOrEmpty(skillID) || !_dataTable.TryGetValue(skillID, out data)) return null;
			return data;
		}
	}

	public GuardianSkillSetTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/GBattle/GuardianSkillSet") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.GuardianSkillData data = new TableDataDef.GuardianSkillData();
			data.id					= id;
			data.nameID				= table[r, c++].Trim();
			data.descID				= table[r, c++].Trim();
			// This is the DP a slot spends on the skill, to which the selector adds the drop
			// object's DP when the slot uses it.
			data.needDefencePoint	= int.Parse(table[r, c++]);

			_dataTable.Add(data.id, data);
		}
	}
}
