/*
 * Drives a dungeon-selection popup: ShowUI resets the detail panel to a blank state with entry
 * disabled, and once the popup finishes opening, the list manager is initialised and wired to
 * SelectZoneDungeon. Each selection fills the boss icon, name, AP cost and rewards from the stage
 * and reward tables, and enables entry only for an item in the ENTER_ENABLE state. A countdown to
 * the daily dungeon reset is drawn, and Update redraws it whenever _updateDate passes.
 * OnEnterDungeon stores the selected stage and hands control to the ready screen.
 */
using System;
using UnityEngine;

public class LobbySelectDungeon : PopupUIBase
{
	[SerializeField]
	private UILabel _remainTimeText = null;
	[SerializeField]
	private UISprite _bossIcon = null;
	[SerializeField]
	private UILabel _dungeonName = null;
	[SerializeField]
	private UILabel _needApText = null;
	[SerializeField]
	private UILabel _rewardExpText = null;
	[SerializeField]
	private CostUI _reward1 = null;
	[SerializeField]
	private UIButton _enterDungeonButton = null;
	[SerializeField]
	private UILabel _enterDungeonButtonText = null;
	[SerializeField]
	private UISprite[] _rewardIconList = null;
	[SerializeField]
	private UISprite[] _rewardEquipGradeIconList = null;
	[SerializeField]
	private CostUI _acquirableGold = null;
	[SerializeField]
	private DungeonListItemManager _listManager = null;

	private DungeonListItem _selectedListItem = null;
	private TableDataDef.DungeonStageData _selectedDungeondata = null;
	/// <summary>
	/// Moment at which the countdown text next needs redrawing; null stops Update from refreshing
	/// it, as while a playable dungeon's fixed label is shown.
	/// </summary>
	private DateTime? _updateDate = null;

	public void ShowUI()
	{
		// Only an inactive popup is reset, so calling ShowUI while it is already open keeps the
		// current selection and display.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
			_bossIcon.gameObject.SetActive(false);
			_dungeonName.text = SingletonBase<DataManager>.Instance.stringTable["291"];
			_needApText.gameObject.SetActive(false);
			_rewardExpText.text = string.Empty;
			_reward1.gameObject.SetActive(false);
			_acquirableGold.gameObject.SetActive(false);
			UpdateDungeonResetTime();
			// Entry starts disabled because no list item is selected yet.
			ButtonStateChange(false);
			_selectedListItem = null;
			for (int i = 0; i < _rewardIconList.Length; ++i)
			{
				_rewardIconList[i].gameObject.SetActive(false);
			}
		}
	}

	protected override void PoppingUIFinished()
	{
		_listManager.InitItem(true);
		_listManager.OnListItemSelected = SelectZoneDungeon;
	}

	protected override void ClosePopup()
	{
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (_updateDate.HasValue && _updateDate.Value <= DateTime.UtcNow)
		{
			UpdateDungeonResetTime();
		}
	}

	public void OnCloseUI()
	{
		gameObject.SetActive(false);
	}

	public void OnEnterDungeon()
	{
		// The state is checked again here, so entry also needs a non-null selection that is
		// currently enterable.
		if (_selectedListItem != null && _selectedListItem.dungeonState == DungeonListItem.ListState.ENTER_ENABLE)
		{
			gameObject.SetActive(false);
			SingletonBase<PlayInfomation>.Instance.SetSelectStage(_selectedListItem.dungeonData);
			LobbyUIManager.Instance.GotoReady();
		}
	}

	private void UpdateDungeonResetTime()
	{
		DateTime resetTime = SingletonBase<PlayInfomation>.Instance.dungeonResetTime;
		// A stored reset time that has already passed is treated as the same time on the following
		// day.
		if (resetTime < DateTime.UtcNow)
		{
			resetTime = resetTime.AddHours(24d);
		}
		string remainText = string.Empty;
		double remainSeconds = (resetTime - DateTime.UtcNow).TotalSeconds;
		// With 9000 s left, this shows 2 hours through string "267" and schedules the next redraw
		// after 9000 % 3600 = 1800 s, when the hour count drops to 1; with 150 s left, the other
		// branch shows 2 minutes and redraws after 30 s.
		if (remainSeconds >= 3600d)
		{
			_updateDate = DateTime.UtcNow.AddSeconds(remainSeconds % 3600d);
			remainText = string.Format(SingletonBase<DataManager>.Instance.stringTable["267"], (int)(remainSeconds / 3600d));
		}
		else if (remainSeconds < 3600d)
		{
			_updateDate = DateTime.UtcNow.AddSeconds(remainSeconds % 60d);
			remainText = string.Format(SingletonBase<DataManager>.Instance.stringTable["268"], (int)(remainSeconds / 60d));
		}
		_remainTimeText.text = SingletonBase<DataManager>.Instance.stringTable["215"] + " : " + remainText;
	}

	private void ButtonStateChange(bool enable)
	{
		// Disabling the collider is what blocks clicks; SetState and the grey text colour only
		// change the look.
		Collider buttonCollider = _enterDungeonButton.GetComponent<Collider>();
		buttonCollider.enabled = enable;
		if (enable)
		{
			_enterDungeonButton.SetState(UIButtonColor.State.Normal, true);
			_enterDungeonButtonText.color = Color.white;
		}
		else
		{
			_enterDungeonButton.SetState(UIButtonColor.State.Disabled, true);
			_enterDungeonButtonText.color = Color.gray;
			SingletonBase<PlayInfomation>.Instance.ExceptDisableCollier(buttonCollider);
		}
	}

	private void SelectZoneDungeon(ListItemBase listItem)
	{
		_selectedDungeondata = null;
		// A list item of another type leaves _selectedDungeondata null, so the panel is left as it
		// was and the button state is not changed.
		_selectedListItem = listItem as DungeonListItem;
		if (_selectedListItem != null)
		{
			_selectedDungeondata = _selectedListItem.dungeonData;
		}
		if (_selectedDungeondata != null)
		{
			// A playable dungeon shows a fixed label in place of the reset countdown, and the
			// countdown's refresh is dropped so it does not overwrite the label.
			if (SingletonBase<PlayInfomation>.Instance.IsPlayableDungeon(_selectedDungeondata.stageID))
			{
				_updateDate = null;
				_remainTimeText.text = SingletonBase<DataManager>.Instance.stringTable["292"];
			}
			else
			{
				UpdateDungeonResetTime();
			}
			_bossIcon.gameObject.SetActive(true);
			_bossIcon.spriteName = _selectedDungeondata.image;
			_dungeonName.text = SingletonBase<DataManager>.Instance.stringTable[_selectedDungeondata.nameID];
			_needApText.gameObject.SetActive(true);
			_needApText.text = string.Format("{0}", _selectedDungeondata.costAP);
			// The previous dungeon's rewards are hidden as ShowUI hides them.
			_rewardExpText.text = string.Empty;
			_reward1.gameObject.SetActive(false);
			_acquirableGold.gameObject.SetActive(false);
			for (int i = 0; i < _rewardIconList.Length; ++i)
			{
				_rewardIconList[i].gameObject.SetActive(false);
			}
			TableDataDef.DungeonRewardData rewardData = SingletonBase<DataManager>.Instance.dungeonRewardTable[_selectedDungeondata.stageID];
			if (rewardData != null)
			{
				_rewardExpText.text = rewardData.clearExp.ToString("#,##0");
				// Only commonReward[1] is displayed, so it appears only when the array has at
				// least two entries; entry 0 is not shown here.
				if (rewardData.commonReward.Length > 1)
				{
					_rewardIconList[0].gameObject.SetActive(true);
					_reward1.gameObject.SetActive(true);
					_reward1.SetCost(rewardData.commonReward[1], null);
				}
				// Job rewards are looked up by the selected character's job; the first two fill
				// icon slots 1 and 2 and grade icons 0 and 1, and any further entries are not
				// shown.
				string[] jobRewards = rewardData.jobReward[SingletonBase<PlayInfomation>.Instance.selectedCharacter.job];
				TableDataDef.ItemTableData itemData = null;
				if (jobRewards.Length > 0)
				{
					_rewardIconList[1].gameObject.SetActive(true);
					itemData = SingletonBase<DataManager>.Instance.GetItemData(jobRewards[0]);
					if (itemData != null)
					{
						_rewardIconList[1].spriteName = itemData.invenResName;
						// The grade sprite name is built from the grade, so grade 3 gives
						// "Common_IconGrade3".
						_rewardEquipGradeIconList[0].spriteName = "Common_IconGrade" + itemData.grade;
					}
				}
				if (jobRewards.Length > 1)
				{
					_rewardIconList[2].gameObject.SetActive(true);
					itemData = SingletonBase<DataManager>.Instance.GetItemData(jobRewards[1]);
					if (itemData != null)
					{
						_rewardIconList[2].spriteName = itemData.invenResName;
						_rewardEquipGradeIconList[1].spriteName = "Common_IconGrade" + itemData.grade;
					}
				}
				_acquirableGold.gameObject.SetActive(true);
				_acquirableGold.SetGold(rewardData.clearGold);
			}
			// _selectedListItem is non-null here because _selectedDungeondata was taken from it.
			ButtonStateChange(_selectedListItem.dungeonState == DungeonListItem.ListState.ENTER_ENABLE);
		}
	}

	public void ShowRewardEquipToolTip(ToolTipEvent.EventType type)
	{
		// The reward row and job are looked up again for the current selection, so EQUIP1 and
		// EQUIP2 show tooltips for the same items as icon slots 1 and 2, jobRewards[0] and
		// jobRewards[1].
		TableDataDef.DungeonRewardData rewardData = SingletonBase<DataManager>.Instance.dungeonRewardTable[_selectedDungeondata.stageID];
		if (rewardData != null)
		{
			string[] jobRewards = rewardData.jobReward[SingletonBase<PlayInfomation>.Instance.selectedCharacter.job];
			switch (type)
			{
			case ToolTipEvent.EventType.DUNGEON_REWARD_EQUIP1:
				SingletonBase<PlayInfomation>.Instance.topmostUI.ShowToolTip(LobbyToolTip.ToolTipType.SHOW_ITEM_TOOL_TIP, jobRewards[0], TypeDef.ECharacterJob.MAX);
				break;
			case ToolTipEvent.EventType.DUNGEON_REWARD_EQUIP2:
				SingletonBase<PlayInfomation>.Instance.topmostUI.ShowToolTip(LobbyToolTip.ToolTipType.SHOW_ITEM_TOOL_TIP, jobRewards[1], TypeDef.ECharacterJob.MAX);
				break;
			}
		}
	}
}
