/*
 * Builds a two-level index from the skill level CSV. The outer map groups rows by job and skill
 * id, and the inner map holds one row per level. A lookup of one level, or of the highest level of
 * a skill, touches only that pair and never scans other skills.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Character skill levels by (job, skillID, level) (columns job, skillID, level, unlockLevel,
/// unlockGold).
/// </summary>
public class CharacterSkillLevelTable {

	private Dictionary<Tuple<TypeDef.ECharacterJob, string>, Dictionary<int, TableDataDef.CharSkillLevelData>> _dataTable
		= new Dictionary<Tuple<TypeDef.ECharacterJob, string>, Dictionary<int, TableDataDef.CharSkillLevelData>>();

	// null when the skill has no such level
	public TableDataDef.CharSkillLevelData this[TypeDef.ECharacterJob job, string skillID, int level] {
		get {
			Dictionary<int, TableDataDef.CharSkillLevelData> levels;
			TableDataDef.CharSkillLevelData data;
			// A miss at either level, or a null or empty skill id, gives null rather than an
			// exception.
			if(string.IsNullOrEmpty(skillID) || !_dataTable.TryGetValue(Tuple.Create(job, skillID), out levels) || !levels.TryGetValue(level, out data)) return null;
			return data;
		}
	}

	// Highest level of the skill, 0 when it has none.
	public int MaxSkillLv(TypeDef.ECharacterJob job, string skillID) {
		// Because the result starts at 0, a skill with only zero or negative levels reports 0.
		// Levels need not be contiguous: levels 1, 2 and 5 report 5.
		int maxLv = 0;
		Dictionary<int, TableDataDef.CharSkillLevelData> levels;
		if(!string.IsNullOrEmpty(skillID) && _dataTable.TryGetValue(Tuple.Create(job, skillID), out levels)) {
			foreach(int level in levels.Keys)
				maxLv = Mathf.Max(maxLv, level);
		}
		return maxLv;
	}

	public CharacterSkillLevelTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Character/CharacterSkillLevel") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string jobName = table[r, c++].Trim();
			if(jobName.ToUpper() == "END") break;

			TableDataDef.CharSkillLevelData data = new TableDataDef.CharSkillLevelData();
			// Enum.Parse here is case-sensitive and throws on a job name that is not a member.
			data.job			= (TypeDef.ECharacterJob)System.Enum.Parse(typeof(TypeDef.ECharacterJob), jobName);
			data.skillID		= table[r, c++].Trim();
			data.level			= int.Parse(table[r, c++]);
			data.unlockLevel	= int.Parse(table[r, c++]);
			data.unlockGold		= int.Parse(table[r, c++]);

			Tuple<TypeDef.ECharacterJob, string> key = Tuple.Create(data.job, data.skillID);
			// The inner map is created on the first row of a pair. A second row with the same job,
			// skill and level makes Add throw.
			if(!_dataTable.ContainsKey(key))
				_dataTable.Add(key, new Dictionary<int, TableDataDef.CharSkillLevelData>());
			_dataTable[key].Add(data.level, data);
		}
	}
}
