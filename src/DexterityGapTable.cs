/*
 * Groups the dexterity-gap CSV rows by type into lists, sorts each list by gap and turns it into
 * an array. Callers then get one ordered sequence per type.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Dexterity-gap points per EDexterityGapType, each list sorted by ascending gap (columns
/// dexGapType, dexterityGap, playerPoint, bossPoint).
/// </summary>
public class DexterityGapTable {

	private Dictionary<EDexterityGapType, TypeDef.DexterityGapValue[]> _dataTable = new Dictionary<EDexterityGapType, TypeDef.DexterityGapValue[]>();

	// null for a type without rows
	public TypeDef.DexterityGapValue[] this[EDexterityGapType type] {
		get {
			TypeDef.DexterityGapValue[] values;
			// The stored array itself is returned, so a caller that writes into it changes what
			// later lookups see.
			if(!_dataTable.TryGetValue(type, out values)) return null;
			return values;
		}
	}

	public DexterityGapTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Common/DexterityGap") as TextAsset).text);

		Dictionary<EDexterityGapType, List<TypeDef.DexterityGapValue>> lists = new Dictionary<EDexterityGapType, List<TypeDef.DexterityGapValue>>();

		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string typeName = table[r, c++].Trim();
			if(typeName.ToUpper() == "END") break;

			// A type name that is unknown or cased differently makes Enum.Parse throw.
			EDexterityGapType type = (EDexterityGapType)System.Enum.Parse(typeof(EDexterityGapType), typeName);
			TypeDef.DexterityGapValue value = new TypeDef.DexterityGapValue();
			value.dexterityGap	= float.Parse(table[r, c++]);
			value.playerPoint	= float.Parse(table[r, c++]);
			value.bossPoint		= float.Parse(table[r, c++]);

			if(!lists.ContainsKey(type))
				lists.Add(type, new List<TypeDef.DexterityGapValue>());
			lists[type].Add(value);
		}

		foreach(KeyValuePair<EDexterityGapType, List<TypeDef.DexterityGapValue>> pair in lists) {
			// Gaps read as 10, 0 and 5 end up stored as 0, 5, 10. List.Sort is not stable, so rows
			// with equal gaps may come out in either order.
			pair.Value.Sort((a, b) => a.dexterityGap.CompareTo(b.dexterityGap));
			_dataTable.Add(pair.Key, pair.Value.ToArray());
		}
	}
}
