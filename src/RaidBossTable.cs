/*
 * Builds a lookup of raid boss rows from the Raid CSV text asset when the class is constructed.
 * Each row becomes a RaidBossData keyed by its raid ID and level. InputRaidBossID records the
 * distinct IDs in first-seen order and the highest level seen for each ID.
 */
using UnityEngine;
using Int32 = System.Int32;
using System.Collections.Generic;
using tallevex;

//============================================================
// RaidBossTable
//============================================================
public class RaidBossTable
{
	#region Public Interface
	
	public RaidBossTable()
	{
		CSVFile table = new CSVFile();
		table.loadFromString((Resources.Load("DataTable/Mode/Raid") as TextAsset).text);
		
		_dataTable		= new Dictionary<Tuple<string,int>, TableDataDef.RaidBossData>();
		raidBossIDList = new List<string>();
		
		// Rows 0 and 1 are skipped. Resetting c for each row means columns are read in a fixed
		// order.
		int r = 2;
		int c = 0;
		
		for ( ; r < table.rowCount; ++r )
		{	
			c = 0;
			
			string strData = table[r,c++];
			// A first cell of "end", in any case, stops parsing, so rows after the marker are
			// ignored.
			if( strData.ToUpper() == "END" )	break;

			TableDataDef.RaidBossData data = new TableDataDef.RaidBossData();
			
			data.raidID            = (strData).Trim();
			data.stagePrefab       = (table[r,c++]).Trim();
			data.raidLevel		   = Int32.Parse(table[r,c++]);
			data.statID			   = (table[r,c++]).Trim();
			data.nameID			   = (table[r,c++]).Trim();
			data.summonGold		   = Int32.Parse(table[r,c++]);
			data.needAP			   = Int32.Parse(table[r,c++]);
			data.summonLevel	   = Int32.Parse(table[r,c++]);
			data.needLevel		   = Int32.Parse(table[r,c++]);
			data.limitTime		   = float.Parse(table[r, c++]);
			data.rejoinTime 	   = (float.Parse(table[r, c++]));
			data.joinUserCount     = Int32.Parse(table[r, c++]);
			data.rewardID          = (table[r, c++]).Trim();
			data.iconName          = (table[r, c++]).Trim();
			data.portraitName	   = (table[r, c++]).Trim();

			// A repeated (raidID, raidLevel) pair makes Add throw, as does a non-numeric value in
			// any parsed column.
			InputRaidBossID(data.raidID, data.raidLevel);
			_dataTable.Add(Tuple.Create<string,int>(data.raidID, data.raidLevel), data);
		}
	}
	
	public TableDataDef.RaidBossData this[string id, int level]
	{
		get
		{
			TableDataDef.RaidBossData data = null;
			// Returns null rather than throwing when id is null or empty or the pair is absent.
			if ( !string.IsNullOrEmpty(id) && _dataTable != null && _dataTable.TryGetValue(Tuple.Create<string, int>(id, level), out data) )
				return data;
			return null;
		}
	}
	
	public List<string> raidBossIDList;
	
	public TableDataDef.RaidBossData GetDataOfIndex(int index)
	{
		// Counts through values in the dictionary's enumeration order; an index at or past the
		// count yields null.
		int idx = 0;
		foreach ( TableDataDef.RaidBossData data in _dataTable.Values )
		{
			if( index == idx ) return data;
			++idx;
		}
		return null;
	}
	
	private void InputRaidBossID(string id, int lv)
	{
		int maxLv = 0;
		
		// An unseen id leaves maxLv at 0, which skips the update. For example, rows A/1 then A/3
		// store 1 and then replace it with 3.
		this.maxRaidBossLv.TryGetValue(id, out maxLv);
		
		if( maxLv != 0 )
		{
			if( maxLv < lv ) 
			{
				this.maxRaidBossLv.Remove(id);
				this.maxRaidBossLv.Add(id, lv);
			}
		}
		
		// This linear scan keeps each ID in the list only once.
		for( int i = 0; i < raidBossIDList.Count; ++i )
		{
			if( raidBossIDList[i] == id )
			{
				return;
			}
		}
		
		this.raidBossIDList.Add(id);
		this.maxRaidBossLv.Add(id, lv);
	}
	
	public SortedDictionary<string, int> maxRaidBossLv = new SortedDictionary<string, int>();
	
	#endregion
	#region Private Vars
	
	private Dictionary<Tuple<string,int>, TableDataDef.RaidBossData> _dataTable;
	
	#endregion
}
