/*
 * Parses the store item CSV resource into a dictionary keyed by product type rather than item id,
 * so lookups go by EProductType.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Store items by product type (columns id, productType, cost; one item per product type).
/// </summary>
public class GameItemTable {

	private Dictionary<TypeDef.EProductType, TableDataDef.GameItemData> _dataTable = new Dictionary<TypeDef.EProductType, TableDataDef.GameItemData>();

	public TableDataDef.GameItemData this[TypeDef.EProductType productType] {
		get {
			TableDataDef.GameItemData data;
			// An enum key cannot be null, so only a missing type returns null.
			if(!_dataTable.TryGetValue(productType, out data)) return null;
			return data;
		}
	}

	public GameItemTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Store/GameItem") as TextAsset).text);

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.GameItemData data = new TableDataDef.GameItemData();
			data.id				= id;
			data.productType	= (TypeDef.EProductType)System.Enum.Parse(typeof(TypeDef.EProductType), table[r, c++].Trim());
			// Cost is kept as trimmed text, not parsed.
			data.cost			= table[r, c++].Trim();

			// A second row with the same product type makes Add throw.
			_dataTable.Add(data.productType, data);
		}
	}
}
