/*
 * Loads the Item CSV resource once, when the table is built, into a dictionary keyed by the
 * trimmed first column, and answers lookups through the indexer.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Equipment items by item id (columns id, grade, invenResName, detailResName).
/// </summary>
public class ItemTable {

	private Dictionary<string, TableDataDef.ItemTableData> _dataTable = new Dictionary<string, TableDataDef.ItemTableData>();

	public TableDataDef.ItemTableData this[string itemID] {
		get {
			TableDataDef.ItemTableData data;
			// A null, empty or unknown id gives null, so callers check before reading fields.
			if(string.IsNullOrEmpty(itemID) || !_dataTable.TryGetValue(itemID, out data)) return null;
			return data;
		}
	}

	public ItemTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Item/Item") as TextAsset).text);

		// Rows 0 and 1 are headers, and the first row whose id reads END in any case ends loading.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.ItemTableData data = new TableDataDef.ItemTableData();
			data.id				= id;
			// int.Parse throws on a blank or non-numeric grade cell.
			data.grade			= int.Parse(table[r, c++]);
			data.invenResName	= table[r, c++].Trim();
			data.detailResName	= table[r, c++].Trim();

			// Dictionary.Add throws on a repeated id, so ids in the sheet must be unique.
			_dataTable.Add(data.id, data);
		}
	}
}
