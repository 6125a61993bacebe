using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's session state: language, character, currencies, stage clear records, dungeon play
/// dates, the selected stage, the top UI and the open popups (the back key closes the top one).
/// </summary>
public class PlayInfomation : SingletonBase<PlayInfomation> {

	public TypeDef.ELanguageType languageType { get; set; }
	public TypeDef.CharInfo selectedCharacter { get; set; }
	// UTC time of the daily dungeon reset.
	public System.DateTime dungeonResetTime { get; set; }

	public int gold { get; set; }
	public int cash { get; set; }
	public int jewel { get; set; }

	// Clear records by stage id.
	private Dictionary<string, TypeDef.StageClearInfo> _stageClearInfos = new Dictionary<string, TypeDef.StageClearInfo>();
	public Dictionary<string, TypeDef.StageClearInfo> stageClearInfos { get { return _stageClearInfos; } }

	// Last play time (UTC) by dungeon stage id.
	private Dictionary<string, System.DateTime> _dungeonPlayDates = new Dictionary<string, System.DateTime>();
	public Dictionary<string, System.DateTime> dungeonPlayDates { get { return _dungeonPlayDates; } }

	public TableDataDef.StageData selectedStageData { get; private set; }
	public TopmostUI topmostUI { get; set; }
	public Collider exceptDisableCollider { get; private set; }

	private List<PopupUIBase> _popupUIList = new List<PopupUIBase>();
	public List<PopupUIBase> popupUIList { get { return _popupUIList; } }

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && _popupUIList.Count > 0) {
			_popupUIList[_popupUIList.Count - 1].PopupUIClose();
		}
	}

	public void AddPopupUI(PopupUIBase popup) {
		_popupUIList.Add(popup);
	}

	public void RemovePopupUI(PopupUIBase popup) {
		_popupUIList.Remove(popup);
	}

	public void SetSelectStage(TableDataDef.StageData stageData) {
		selectedStageData = stageData;
	}

	public void ExceptDisableCollier(Collider collider) {
		exceptDisableCollider = collider;
	}

	/// <summary>
	/// Sets the balance of the currency the cost string names.
	/// </summary>
	public void ChangeCost(string cost, int remainMoney) {
		switch(ConstVar.toCostType(cost)) {
		case TypeDef.ECostType.GOLD:
			gold = remainMoney;
			break;
		case TypeDef.ECostType.CASH:
			cash = remainMoney;
			break;
		case TypeDef.ECostType.JEWEL:
			jewel = remainMoney;
			break;
		}
	}

	/// <summary>
	/// A stage counts as cleared on a level when its record holds a grade of that level.
	/// </summary>
	public bool IsClearedStage(string stageID, TypeDef.EStageLevel stageLevel) {
		TypeDef.StageClearInfo clearInfo;
		if(_stageClearInfos.TryGetValue(stageID, out clearInfo)) {
			foreach(TypeDef.StageClearInfo.GradeInfo grade in clearInfo.gradeInfos) {
				if(grade.stageLevel == stageLevel)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the star flags of every grade of the stage whose id parses to the given indices.
	/// </summary>
	public int GetCollectedAllStarPoint(int worldIndex, int zoneIndex, int mapIndex) {
		int starPoint = 0;
		foreach(KeyValuePair<string, TypeDef.StageClearInfo> pair in _stageClearInfos) {
			int world;
			int zone;
			int map;
			if(ConstVar.parseStageID(pair.Key, out world, out zone, out map) && world == worldIndex && zone == zoneIndex && map == mapIndex) {
				foreach(TypeDef.StageClearInfo.GradeInfo grade in pair.Value.gradeInfos) {
					if(grade.stageStar1)
						starPoint++;
					if(grade.stageStar2)
						starPoint++;
				}
			}
		}
		return starPoint;
	}

	public bool IsPlayedDungeon(string stageID) {
		return _dungeonPlayDates.ContainsKey(stageID);
	}

	/// <summary>
	/// Playable when not played since the last reset; a reset time still ahead means the last one
	/// was a day before it.
	/// </summary>
	public bool IsPlayableDungeon(string stageID) {
		System.DateTime playDate;
		if(!_dungeonPlayDates.TryGetValue(stageID, out playDate))
			return true;

		System.DateTime lastReset = dungeonResetTime;
		if(lastReset > System.DateTime.UtcNow)
			lastReset = lastReset.AddHours(-24d);
		return playDate < lastReset;
	}
}
