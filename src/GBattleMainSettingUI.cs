/*
 * Shows a read-only summary of the battle setup: stage, melody ball, staged drop object and
 * guardian, most with their DP cost. Awake blanks every label, and UpdateMainSettingInfo fills
 * each one or blanks it when its input is missing.
 */
using UnityEngine;

public class GBattleMainSettingUI : MonoBehaviour {
    [SerializeField]
    private UILabel _stageName;

    [SerializeField]
    private UILabel _dropObjectName;

    [SerializeField]
    private UILabel _melodyBallName;

    [SerializeField]
    private UILabel _guardianName;

    [SerializeField]
    private Transform _melodyBallMonTransform;
    public Transform melodyBallMonTransform { get { return _melodyBallMonTransform; } }
    [SerializeField]
    private Transform _guardianTransform;
    public Transform guardianTransform { get { return _guardianTransform; } }

    void Awake() {
        _stageName.text = string.Empty;
        _dropObjectName.text = string.Empty;
        _melodyBallName.text = string.Empty;
        _guardianName.text = string.Empty;
    }

    /// <summary>
    /// Each part is handled on its own, so any mix of null inputs works. The drop object comes from
    /// the guardian's tempSaveData, the staged choice. A grade 4 rare guardian at level 10 needing
    /// 6 DP shows "★4 Rare LV10 name (6DP)", while the stage label has a space before "DP".
    /// </summary>
    public void UpdateMainSettingInfo(TableDataDef.GuardianBattleStageData stageData, TypeDef.MelodyBallInfo melodyBall, TypeDef.GuardianInfo guardian) {

        if (null != stageData)
            _stageName.text = string.Format("{0} ({1} DP)", SingletonBase<DataManager>.Instance.stringTable[stageData.nameID], stageData.needDefencePoint);
        else
            _stageName.text = string.Empty;

        if (null != melodyBall && null != melodyBall.itemData) {
            TableDataDef.MelodyBallData mbData = melodyBall.itemData;
            _melodyBallName.text = string.Format("★{0}{1} {2} ({3}DP)",
                mbData.grade, (1 == mbData.rare) ? " Rare" : string.Empty, SingletonBase<DataManager>.Instance.stringTable[mbData.nameID], mbData.needDefencePoint);
        } else
            _melodyBallName.text = string.Empty;
            
        if(null != guardian && null != guardian.tempSaveData && null != guardian.tempSaveData.dropObject)
            _dropObjectName.text = SingletonBase<DataManager>.Instance.stringTable[guardian.tempSaveData.dropObject.nameID];
        else
            _dropObjectName.text = string.Empty;
        
        if (null != guardian && null != guardian.itemData) {
            _guardianName.text = string.Format("★{0}{1} LV{2} {3} ({4}DP)",
                guardian.itemData.grade, (1 == guardian.itemData.rare) ? " Rare" : string.Empty, guardian.level, SingletonBase<DataManager>.Instance.stringTable[guardian.itemData.nameID], guardian.needDefencePoint);
        }
        else
            _guardianName.text = string.Empty;
    }
}
