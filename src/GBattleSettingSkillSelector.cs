using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Editor of one guardian skill slot: a skill, two conditions and whether the slot uses the drop
/// object. skillInfo is the edited copy; the stored SkillInfo is only written by the guardian panel
/// when it saves. The selector sits under its GBattleGuardianSettingUI (at any depth), which it
/// asks about the other slots.
/// </summary>
public class GBattleSettingSkillSelector : MonoBehaviour {

	// The condition-2 choices offered under one condition 1.
	[System.Serializable]
	public class ConditionChoice {
		public string condition1;
		public string[] condition2;
	}

	[SerializeField] private ConditionChoice[] _conditionChoices = new ConditionChoice[0];

	public bool isUsable { get; private set; }
	public TypeDef.GuardianInfo.SkillInfo skillInfo { get { return _skillInfo; } }
	// Condition-2 choices currently offered for skillInfo.condition1.
	public List<string> condition2Choices { get { return _condition2Choices; } }

	private TypeDef.GuardianInfo.SkillInfo _skillInfo = new TypeDef.GuardianInfo.SkillInfo();
	private List<string> _condition2Choices = new List<string>();
	private string[] _takeSkills;
	private TypeDef.GuardianInfo.SkillInfo _storedInfo;

	/// <summary>
	/// The edited SkillInfo when it differs from the stored one (an empty edit of an empty slot
	/// counts as unchanged), else null. Always null for a locked slot.
	/// </summary>
	public TypeDef.GuardianInfo.SkillInfo ChangedSkillInfo {
		get {
			if (!isUsable)
				return null;
			if (null == _storedInfo)
				return string.IsNullOrEmpty(skillInfo.skillID) ? null : skillInfo;
			if (skillInfo.skillID != _storedInfo.skillID ||
				skillInfo.condition1 != _storedInfo.condition1 ||
				skillInfo.condition2 != _storedInfo.condition2 ||
				skillInfo.useDropObject != _storedInfo.useDropObject)
				return skillInfo;
			return null;
		}
	}

	/// <summary>
	/// The skill's DP plus the shown drop object's when the slot uses it; a hidden slot costs nothing.
	/// </summary>
	public int skillNeedDP {
		get {
			if (!gameObject.activeSelf)
				return 0;
			TableDataDef.GuardianSkillData skillData = SingletonBase<DataManager>.Instance.guardianSkillSetTable[skillInfo.skillID];
			if (null == skillData)
				return 0;
			int dp = skillData.needDefencePoint;
			TableDataDef.GuardianBattleDropObjectData dropObject = GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.currentDropObjectData;
			if (skillInfo.useDropObject && null != dropObject)
				dp += dropObject.needDefencePoint;
			return dp;
		}
	}

	/// <summary>
	/// Loads the slot's stored SkillInfo (the temporary save first, else the live one) into a fresh
	/// edit; a locked slot starts empty.
	/// </summary>
	public void InitSelector(bool usable, string[] takeSkills, TypeDef.GuardianInfo guardianInfo, int slotIndex) {
		isUsable = usable;
		_takeSkills = takeSkills;

		TypeDef.GuardianInfo.SkillInfo[] infos = (null != guardianInfo.tempSaveData) ? guardianInfo.tempSaveData.skillInfos : guardianInfo.skillInfos;
		_storedInfo = (null != infos && slotIndex < infos.Length) ? infos[slotIndex] : null;

		_skillInfo = new TypeDef.GuardianInfo.SkillInfo();
		if (usable && null != _storedInfo) {
			skillInfo.skillID = _storedInfo.skillID;
			skillInfo.condition1 = _storedInfo.condition1;
			skillInfo.condition2 = _storedInfo.condition2;
			skillInfo.useDropObject = _storedInfo.useDropObject;
		}
		Condition2ComboUpdate(skillInfo.condition1, null);
	}

	// Empties the slot's edit.
	public void ResetSkill() {
		_skillInfo = new TypeDef.GuardianInfo.SkillInfo();
		_condition2Choices = new List<string>();
	}

	// The drop object changed: without one, the slot cannot use it.
	public void UpdateSelector() {
		if (null == GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.currentDropObjectData)
			skillInfo.useDropObject = false;
	}

	/// <summary>
	/// Takes the first of the guardian's skills that no other slot uses, then the first condition 1
	/// that still has a condition 2 free (condition-2 values under "HP" may repeat).
	/// </summary>
	public void AutoSetting() {
		if (!isUsable || null == _takeSkills)
			return;

		GBattleGuardianSettingUI settingUI = GuardianSettingUI();
		GBattleSettingSkillSelector[] selectors = settingUI.GetComponentsInChildren<GBattleSettingSkillSelector>(true);
		foreach (string skillID in _takeSkills) {
			if (null != SingletonBase<DataManager>.Instance.guardianSkillSetTable[skillID] && !UsedByOther(selectors, skillID)) {
				skillInfo.skillID = skillID;
				break;
			}
		}
		if (string.IsNullOrEmpty(skillInfo.skillID))
			return;

		foreach (ConditionChoice choice in _conditionChoices) {
			Condition2ComboUpdate(choice.condition1, ("HP" == choice.condition1) ? null : settingUI.UsedOtherCondition2(this, choice.condition1));
			if (0 < condition2Choices.Count) {
				skillInfo.condition1 = choice.condition1;
				skillInfo.condition2 = condition2Choices[0];
				break;
			}
		}
		settingUI.UpdateSkillCondition2(this, skillInfo.condition1);
	}

	/// <summary>
	/// The player's choice in the slot's combos: sets the edit, lets the other slots rebuild their
	/// condition-2 choices and refreshes the DP total.
	/// </summary>
	public void ChangeSkill(string skillID, string condition1, string condition2, bool useDropObject) {
		skillInfo.skillID = skillID;
		skillInfo.condition1 = condition1;
		skillInfo.condition2 = condition2;
		skillInfo.useDropObject = useDropObject;
		UpdateSelector();

		GBattleGuardianSettingUI settingUI = GuardianSettingUI();
		Condition2ComboUpdate(condition1, ("HP" == condition1) ? null : settingUI.UsedOtherCondition2(this, condition1));
		settingUI.UpdateSkillCondition2(this, condition1);
		GameUIScript.Instance.gBattleSettingUI.UpdateTotalDefencePoint();
	}

	// Offers the serialized condition-2 choices of condition1 minus the excluded ones (null: none).
	public void Condition2ComboUpdate(string condition1, BetterList<string> excludeCondition2) {
		List<string> choices = new List<string>();
		foreach (ConditionChoice choice in _conditionChoices) {
			if (choice.condition1 == condition1) {
				foreach (string condition2 in choice.condition2) {
					if (!Contains(excludeCondition2, condition2))
						choices.Add(condition2);
				}
			}
		}
		_condition2Choices = choices;
	}

	public string UsedCondtion2(string condition1) {
		return (skillInfo.condition1 == condition1) ? skillInfo.condition2 : null;
	}

	private bool UsedByOther(GBattleSettingSkillSelector[] selectors, string skillID) {
		foreach (GBattleSettingSkillSelector selector in selectors) {
			if (selector != this && selector.skillInfo.skillID == skillID)
				return true;
		}
		return false;
	}

	private static bool Contains(BetterList<string> list, string value) {
		if (null != list) {
			for (int i = 0; i < list.size; i++) {
				if (list[i] == value)
					return true;
			}
		}
		return false;
	}

	private GBattleGuardianSettingUI GuardianSettingUI() {
		Transform t = transform;
		while (null == t.GetComponent<GBattleGuardianSettingUI>())
			t = t.parent;
		return t.GetComponent<GBattleGuardianSettingUI>();
	}
}
