/*
 * Parses the guardian CSV resource in the constructor into a dictionary keyed by guardian id. The
 * indexer returns null for an empty or unknown id instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Guardians by id (columns id, nameID, prefab, detailIcon, grade, rare, maxLevel, accrueExpType,
/// growStatType, defaultATK, defaultHP, defaultDEX, defaultDefencePoint).
/// </summary>
public class GuardianLiteralTable {

	private Dictionary<string, TableDataDef.GuardianData> _dataTable = new Dictionary<string, TableDataDef.GuardianData>();

	public TableDataDef.GuardianData this[string id] {
		get {
			TableDataDef.GuardianData data;
			if(string.IsNullOrEmpty(id) || !_dataTable.TryGetValue(id, out data)) return null;
			return data;
		}
	}

	public GuardianLiteralTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/GBattle/Guardian") as TextAsset).text);

		// Rows below index 2 are skipped, and a first cell of END, in any case, ends parsing.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.GuardianData data = new TableDataDef.GuardianData();
			data.id						= id;
			data.nameID					= table[r, c++].Trim();
			data.prefab					= table[r, c++].Trim();
			data.detailIcon				= table[r, c++].Trim();
			// int.Parse accepts surrounding spaces but throws on an empty or non-integer cell, so
			// these columns are not trimmed first.
			data.grade					= int.Parse(table[r, c++]);
			data.rare					= int.Parse(table[r, c++]);
			data.maxLevel				= int.Parse(table[r, c++]);
			data.accrueExpType			= table[r, c++].Trim();
			data.growStatType			= table[r, c++].Trim();
			data.defaultATK				= int.Parse(table[r, c++]);
			data.defaultHP				= int.Parse(table[r, c++]);
			data.defaultDEX				= int.Parse(table[r, c++]);
			data.defaultDefencePoint	= int.Parse(table[r, c++]);

			// Guardian ids must be unique; a repeat makes Add throw.
			_dataTable.Add(data.id, data);
		}
	}
}
