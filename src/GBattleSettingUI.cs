using UnityEngine;

/// <summary>
/// Root of the guardian-battle setting screen: shared inventories, drop-object panel, previews,
/// the DP total and the currency display.
/// </summary>
public class GBattleSettingUI : MonoBehaviour {

	[SerializeField] private GBattleCommonUIRoot _commonUIRoot;
	public GBattleCommonUIRoot commonUIRoot { get { return _commonUIRoot; } }

	[SerializeField] private GBattleDropObjectSettingUI _dropObjectSetting;
	public GBattleDropObjectSettingUI dropObjectSetting { get { return _dropObjectSetting; } }

	[SerializeField] private SkeletonAnimation _melodyBallMon;
	public SkeletonAnimation melodyBallMon { get { return _melodyBallMon; } }

	[SerializeField] private GameObject _playMark;
	public GameObject playMark { get { return _playMark; } }

	[SerializeField] private GameObject _previewGuardian;
	public GameObject previewGuardian { get { return _previewGuardian; } }

	[SerializeField] private GBattleGuardianSettingUI _guardianSetting;
	[SerializeField] private UILabel _totalDefencePoint;

	[SerializeField] private UILabel _gold;
	[SerializeField] private UILabel _cash;
	[SerializeField] private UILabel _jewel;

	/// <summary>
	/// Shows "used / total": the guardian panel's DP plus the selected stage and melody ball (either
	/// may be unselected) against the manager's budget.
	/// </summary>
	public void UpdateTotalDefencePoint() {
		GuardianBattleManager manager = SingletonBase<GuardianBattleManager>.Instance;
		int used = _guardianSetting.UsedDefencePoint;
		if (null != manager.selectedGBattleStage)
			used += manager.selectedGBattleStage.needDefencePoint;
		if (null != manager.selectedMelodyBall)
			used += manager.selectedMelodyBall.itemData.needDefencePoint;
		_totalDefencePoint.text = string.Format("{0} / {1}", used, manager.totalDefencePoint);
	}

	public void UpdateTopUI() {
		PlayInfomation info = SingletonBase<PlayInfomation>.Instance;
		_gold.text = info.gold.ToString("#,##0");
		_cash.text = info.cash.ToString("#,##0");
		_jewel.text = info.jewel.ToString("#,##0");
	}
}
