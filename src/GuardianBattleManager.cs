using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Guardian-battle state: owned guardians and drop objects, the setup chosen in the setting screen,
/// the current battle's target, skill slots and the DP budget. Everything is settable so that the
/// loading flows (or a test) can put it in place.
/// </summary>
public class GuardianBattleManager : SingletonBase<GuardianBattleManager> {

	// Skill slots every guardian has before any purchase.
	[SerializeField] private int _baseGuardianSkillSlot = 2;

	private List<TypeDef.GuardianInfo> _guardianInven = new List<TypeDef.GuardianInfo>();
	private BetterList<string> _ownDropObjectIDList = new BetterList<string>();

	public List<TypeDef.GuardianInfo> guardianInven { get { return _guardianInven; } }
	public BetterList<string> ownDropObjectIDList { get { return _ownDropObjectIDList; } }

	// The defender: the owned guardian of the saved selectedGuardianUID (null when none).
	public TypeDef.GuardianInfo selectedGuardian { get { return guardianInven.Find(g => g.itemUID == selectedGuardianUID); } }
	public string selectedGuardianUID { get; set; }
	public TypeDef.MelodyBallInfo selectedMelodyBall { get; set; }
	public TableDataDef.GuardianBattleStageData selectedGBattleStage { get; set; }

	public TypeDef.GuardianInfo targetGuardianInfo { get; set; }
	public TypeDef.MelodyBallInfo targetMelodyBallInfo { get; set; }
	public TableDataDef.GuardianBattleStageData targetGuardianStageData { get; set; }

	public int totalDefencePoint { get; set; }
	public int extGuardianSkillSlot { get; set; }

	public int maxGuardianSkillCount { get { return _baseGuardianSkillSlot + extGuardianSkillSlot; } }

	public void ChangeGuardianSkillSlot(int newSkillSlot) {
		extGuardianSkillSlot = newSkillSlot;
	}

	/// <summary>
	/// The pending setup (tempSaveData) of every owned guardian that differs from its saved one.
	/// </summary>
	public NetParam.GuardianSetting[] ChangedGuardianData() {
		List<NetParam.GuardianSetting> settings = new List<NetParam.GuardianSetting>();
		foreach (TypeDef.GuardianInfo info in guardianInven) {
			if (info.isChanged) {
				NetParam.GuardianSetting setting = new NetParam.GuardianSetting();
				setting.uid = info.itemUID;
				setting.skillInfos = info.tempSaveData.skillInfos;
				setting.dropObjectID = (null != info.tempSaveData.dropObject) ? info.tempSaveData.dropObject.id : null;
				settings.Add(setting);
			}
		}
		return settings.ToArray();
	}

	/// <summary>
	/// After a successful save the live setup takes a copy of the pending one (tempSaveData). The
	/// temporary save stays as the setting panel's working copy (the panel reads it without a null
	/// check), now with nothing pending.
	/// </summary>
	public void GuardianTempDataSaved() {
		foreach (TypeDef.GuardianInfo info in guardianInven) {
			if (null != info.tempSaveData) {
				info.skillInfos = CopySkillInfos(info.tempSaveData.skillInfos);
				info.dropObject = info.tempSaveData.dropObject;
			}
		}
	}

	/// <summary>
	/// A copy of the skill infos, field by field, so that edits to one array do not reach the other.
	/// </summary>
	public static TypeDef.GuardianInfo.SkillInfo[] CopySkillInfos(TypeDef.GuardianInfo.SkillInfo[] skillInfos) {
		TypeDef.GuardianInfo.SkillInfo[] copy = new TypeDef.GuardianInfo.SkillInfo[skillInfos.Length];
		for (int x = 0; x < skillInfos.Length; x++) {
			if (null != skillInfos[x]) {
				copy[x] = new TypeDef.GuardianInfo.SkillInfo();
				copy[x].skillID = skillInfos[x].skillID;
				copy[x].condition1 = skillInfos[x].condition1;
				copy[x].condition2 = skillInfos[x].condition2;
				copy[x].useDropObject = skillInfos[x].useDropObject;
			}
		}
		return copy;
	}
}
