/*
 * Loads a CSV text asset when constructed, parses each row into a drop object record keyed by its
 * first-column id, and serves records through a string indexer. Columns are read left to right in
 * a fixed order.
 */
using UnityEngine;

using tallevex;

public class GuardianBattleDropObjectTable
{
    public System.Collections.Generic.Dictionary<string, TableDataDef.GuardianBattleDropObjectData> dataTable { get; private set; }

    public TableDataDef.GuardianBattleDropObjectData this[string id]
    {
        get
        {
            // A null or empty id, or one that is not in the table, yields null instead of
            // throwing.
            if (dataTable == null || string.IsNullOrEmpty(id)) return null;

            if(dataTable.TryGetValue(id, out var rt)) return rt;

            return null;
        }
    }

    public GuardianBattleDropObjectTable()
    {
        var csvFile = new CSVFile();
        {
            var text = Resources.Load("DataTable/GBattle/GBattleInterruptSkillSet") as TextAsset;
            csvFile.loadFromString(text.text);
        }

        dataTable = new System.Collections.Generic.Dictionary<string, TableDataDef.GuardianBattleDropObjectData>();

        // Rows 0 and 1 are skipped, so data starts at the third row.
        for (int i = 2; i < csvFile.rowCount; ++i)
        {
            var k = 0;
            var cell = csvFile[i, k++].Trim();

            // A first cell of END in any letter case, such as "end", stops parsing and ignores
            // later rows.
            if (string.Equals(cell.ToUpper(), "END")) break;

            var newData = new TableDataDef.GuardianBattleDropObjectData();

            newData.id = cell;
            newData.objectPrefab = csvFile[i, k++].Trim();

            cell = csvFile[i, k++];
            // NONE in any letter case becomes null; other values are kept untrimmed.
            newData.adventStage = string.Equals(cell.ToUpper(), "NONE")? null: cell;

            // Parse throws on a malformed cell and uses the current culture.
            newData.angle = float.Parse(csvFile[i, k++]);

            cell = csvFile[i, k++];
            newData.needCost = string.Equals(cell.ToUpper(), "NONE") ? null : cell;

            newData.needDefencePoint = int.Parse(csvFile[i, k++]);
            newData.difficult = int.Parse(csvFile[i, k++]);
            newData.nameID = csvFile[i, k++].Trim();
            newData.descID = csvFile[i, k++].Trim();
            newData.uiImange = csvFile[i, k++].Trim();
            // Add throws on a duplicate id, so ids must be unique.
            dataTable.Add(newData.id, newData);
        }
    }
}
