using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Localized texts by id (columns id, EN, ES, PT), answered in the player's current language.
/// </summary>
public class StringTable {

	private Dictionary<string, string[]> _dataTable = new Dictionary<string, string[]>();

	// null for a null, empty or unknown id
	public string this[string id] {
		get {
			string[] texts;
			if(string.IsNullOrEmpty(id) || !_dataTable.TryGetValue(id, out texts)) return null;
			return texts[(int)SingletonBase<PlayInfomation>.Instance.languageType];
		}
	}

	public StringTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Common/String") as TextAsset).text);

		// Rows 0 and 1 are headers; an END row stops.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			string[] texts = new string[(int)TypeDef.ELanguageType.MAX];
			for(int l = 0; l < texts.Length; ++l)
				texts[l] = table[r, c++];

			_dataTable.Add(id, texts);
		}
	}
}
