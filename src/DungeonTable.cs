/*
 * Parses the zone dungeon CSV resource in the constructor into zoneDungeonTable, keyed by stage
 * id. Callers read that dictionary directly, since the class has no lookup of its own.
 */
using UnityEngine;
using System.Collections.Generic;
using tallevex;

/// <summary>
/// Zone dungeons keyed by stage id "T{w}Z{z}ZD{m}" (columns stageID, nameID, image, linkTarget,
/// starGoal, costAP, stageMode, stageType, defenceType, stagePrefab, monStatID, noteInterval;
/// enums by member name).
/// </summary>
public class DungeonTable {

	public Dictionary<string, TableDataDef.DungeonStageData> zoneDungeonTable { get; private set; }

	public DungeonTable() {
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Dungeon/ZoneDungeon") as TextAsset).text);

		zoneDungeonTable = new Dictionary<string, TableDataDef.DungeonStageData>();

		// Rows below index 2 are skipped, and a first cell of END, in any case, ends parsing.
		for(int r = 2; r < table.rowCount; ++r) {
			int c = 0;
			string id = table[r, c++].Trim();
			if(id.ToUpper() == "END") break;

			TableDataDef.DungeonStageData data = new TableDataDef.DungeonStageData();
			data.stageID		= id;
			data.nameID			= table[r, c++].Trim();
			data.image			= table[r, c++].Trim();
			data.linkTarget		= table[r, c++].Trim();
			data.starGoal		= int.Parse(table[r, c++]);
			data.costAP			= int.Parse(table[r, c++]);
			// Enum.Parse matches member names case-sensitively and throws on an unknown name, so
			// one bad cell stops the whole constructor.
			data.stageMode		= (TypeDef.EStageMode)System.Enum.Parse(typeof(TypeDef.EStageMode), table[r, c++].Trim());
			data.stageType		= (TypeDef.EStagePlayType)System.Enum.Parse(typeof(TypeDef.EStagePlayType), table[r, c++].Trim());
			data.defenceType	= (TypeDef.EDefenceType)System.Enum.Parse(typeof(TypeDef.EDefenceType), table[r, c++].Trim());
			data.stagePrefab	= table[r, c++].Trim();
			data.monStatID		= table[r, c++].Trim();
			data.noteInterval	= float.Parse(table[r, c++]);

			// A repeated stage id makes Add throw.
			zoneDungeonTable.Add(data.stageID, data);
		}
	}
}
