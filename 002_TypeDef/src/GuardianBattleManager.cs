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

	public List<TypeDef.GuardianInfo> guardianInven { get; set; } = new List<TypeDef.GuardianInfo>();
	public BetterList<string> ownDropObjectIDList { get; set; } = new BetterList<string>();

	public TypeDef.GuardianInfo selectedGuardian { get; set; }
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
	/// After a successful save the pending setup becomes the live one. The temporary save is then
	/// a fresh copy of it (nothing pending), since the setting panel reads tempSaveData without a
	/// null check.
	/// </summary>
	public void GuardianTempDataSaved() {
		foreach (TypeDef.GuardianInfo info in guardianInven) {
			if (null != info.tempSaveData) {
				info.skillInfos = info.tempSaveData.skillInfos;
				info.dropObject = info.tempSaveData.dropObject;

				TypeDef.GuardianInfo.TempSaveData saved = new TypeDef.GuardianInfo.TempSaveData();
				saved.dropObject = info.dropObject;
				if (null != info.skillInfos) {
					saved.skillInfos = new TypeDef.GuardianInfo.SkillInfo[info.skillInfos.Length];
					for (int i = 0; i < info.skillInfos.Length; i++) {
						TypeDef.GuardianInfo.SkillInfo src = info.skillInfos[i];
						if (null != src) {
							saved.skillInfos[i] = new TypeDef.GuardianInfo.SkillInfo();
							saved.skillInfos[i].skillID = src.skillID;
							saved.skillInfos[i].condition1 = src.condition1;
							saved.skillInfos[i].condition2 = src.condition2;
							saved.skillInfos[i].useDropObject = src.useDropObject;
						}
					}
				}
				info.tempSaveData = saved;
			}
		}
	}
}
