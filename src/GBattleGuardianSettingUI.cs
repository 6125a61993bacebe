/*
 * Drives the guardian setup panel of the guardian-battle settings screen: it shows the chosen
 * guardian's name, experience, stats, owned skills and a preview model, and hosts an array of
 * skill selectors that edit the skill for each slot. Edits stay in the selectors until the user
 * confirms, when SaveCurrentSetting copies them into the guardian's tempSaveData;
 * SaveGuardianSetting then sends the manager's changed guardian data to the server. Every path
 * that switches or reverts the guardian goes through SetGuardianInfo, which rebuilds the selectors
 * from tempSaveData and refreshes the total DP display. OnEnable caches the DP taken by the stage
 * and melody ball, and the save checks use it against the player's DP budget.
 */
using UnityEngine;

public class GBattleGuardianSettingUI : MonoBehaviour {
    [SerializeField]
    private DRARINORLocalization _guardianName;
    [SerializeField]
    private UISprite _expGauge;
    [SerializeField]
    private UILabel _expText;
    [SerializeField]
    private UILabel _attackValue;
    [SerializeField]
    private UILabel _hpValue;
    [SerializeField]
    private UILabel _dexValue;
    [SerializeField]
    private UILabel _dpValue;
    [SerializeField]
    private UILabel[] _skillName;
    [SerializeField]
    private ToolTipEvent[] _skillDecTooltip;

    [SerializeField]
    private GBattleSettingSkillSelector[] _skillSelector;

    [SerializeField]
    private Transform _guardianTransform;
    public Transform guardianTransform { get { return _guardianTransform; } }

    /// <summary>
    /// Preview model instance for the shown guardian; SetGuardianInfo destroys the one it holds
    /// before spawning the next.
    /// </summary>
    private GuardianMonster _guardian = null;

    public TypeDef.GuardianInfo currentGuardian { get; private set; }
    /// <summary>
    /// True when any selector holds an edited skill (non-null ChangedSkillInfo) or the drop object
    /// on screen differs by reference from the staged one. It reads currentGuardian.tempSaveData,
    /// so callers check currentGuardian first.
    /// </summary>
    public bool isChangedSetting {
        get {
            for (int x = 0; x < _skillSelector.Length; x++) {
                if (_skillSelector[x].ChangedSkillInfo != null)
                    return true;
            }
            return (currentGuardian.tempSaveData.dropObject != GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.currentDropObjectData);
        }
    }

    /// <summary>
    /// DP taken by the selected stage plus the selected melody ball; it is added to
    /// UsedDefencePoint when checking against totalDefencePoint.
    /// </summary>
    private int _otherDP;
    /// <summary>
    /// Number of usable skill slots; selectors at an index at or above this value are initialised
    /// as not usable.
    /// </summary>
    private int _maxSkillSlot;

    /// <summary>
    /// The guardian's base DP plus each selector's skillNeedDP; e.g. base 10 with selectors needing
    /// 3, 0 and 5 gives 18. With no guardian it is only the selector sum.
    /// </summary>
    public int UsedDefencePoint {
        get {
            int dp = 0;
            if(null != currentGuardian)
                dp = currentGuardian.guardianDefaultDP;
            for (int x = 0; x < _skillSelector.Length; x++) {
                dp += _skillSelector[x].skillNeedDP;
            }
            return dp;
        }
    }
    /// <summary>
    /// Recomputed on each enable so that a changed stage or melody ball choice is reflected in the
    /// save checks.
    /// </summary>
    void OnEnable() {
        _otherDP = SingletonBase<GuardianBattleManager>.Instance.selectedGBattleStage.needDefencePoint + SingletonBase<GuardianBattleManager>.Instance.selectedMelodyBall.itemData.needDefencePoint;
    }

    /// <summary>
    /// Starts from the guardian the manager holds as selected and clears the preview reference
    /// before SetGuardianInfo rebuilds the panel.
    /// </summary>
    public void Init() {
        currentGuardian = SingletonBase<GuardianBattleManager>.Instance.selectedGuardian;
        _guardian = null;
        _maxSkillSlot = SingletonBase<GuardianBattleManager>.Instance.maxGuardianSkillCount;

        SetGuardianInfo();
    }

    /// <summary>
    /// With unsaved edits it asks first: the first callback stages the edits, and the second
    /// discards them by rebuilding from the existing tempSaveData. Both callbacks then open the
    /// guardian inventory; with no edits the inventory opens directly.
    /// </summary>
    public void OnGuardianChange() {
        if(null != currentGuardian && isChangedSetting) {
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.YES_NO_CANCEL, "546",
                new EventDelegate.Callback(() => {
                    SaveCurrentSetting(true);
                    GameUIScript.Instance.gBattleSettingUI.commonUIRoot.guardianInventory.ShowUI(true);
                }),
                new EventDelegate.Callback(() => {
                    SaveCurrentSetting(false);
                    GameUIScript.Instance.gBattleSettingUI.commonUIRoot.guardianInventory.ShowUI(true);
                }));
        } else
            GameUIScript.Instance.gBattleSettingUI.commonUIRoot.guardianInventory.ShowUI(true);
    }

    /// <summary>
    /// When save is true, copies each edited slot into tempSaveData, creating missing entries and
    /// stopping at the shorter of the two arrays, then stages the drop object on screen. In both
    /// cases SetGuardianInfo rebuilds the selectors from tempSaveData, which is how unsaved edits
    /// are dropped when save is false.
    /// </summary>
    private void SaveCurrentSetting(bool save) {
        if(save) {
            for (int x = 0; x < _skillSelector.Length && x < currentGuardian.tempSaveData.skillInfos.Length; x++) {
                TypeDef.GuardianInfo.SkillInfo info = _skillSelector[x].ChangedSkillInfo;
                if(null != info) {
                    if(null == currentGuardian.tempSaveData.skillInfos[x])
                        currentGuardian.tempSaveData.skillInfos[x] = new TypeDef.GuardianInfo.SkillInfo();
                    // Fields are copied into the staged entry one by one rather than storing the
                    // selector's own object.
                    currentGuardian.tempSaveData.skillInfos[x].skillID = info.skillID;
                    currentGuardian.tempSaveData.skillInfos[x].condition1 = info.condition1;
                    currentGuardian.tempSaveData.skillInfos[x].condition2 = info.condition2;
                    currentGuardian.tempSaveData.skillInfos[x].useDropObject = info.useDropObject;
                }
            }
            currentGuardian.tempSaveData.dropObject = GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.currentDropObjectData;
        }
        SetGuardianInfo();
    }

    public void SelectGuardian(TypeDef.GuardianInfo selectGuardian) {
        // Reference comparison: picking the same instance again skips SetGuardianInfo, so any
        // unsaved selector edits stay on screen.
        if (!ReferenceEquals(currentGuardian, selectGuardian)) {
            currentGuardian = selectGuardian;

            SetGuardianInfo();
        }
    }

    /// <summary>
    /// Only when the cancelled uid is the guardian on screen does the panel fall back to the
    /// manager's selected guardian and redraw.
    /// </summary>
    public void CheckSelectCanceled(string uid) {
        if(null != currentGuardian && currentGuardian.itemUID == uid) {
            currentGuardian = SingletonBase<GuardianBattleManager>.Instance.selectedGuardian;

            SetGuardianInfo();
        }
    }

    /// <summary>
    /// A drop object change refreshes the options of each selector.
    /// </summary>
    public void SelectDropObject() {
        for (int i = 0; i < _skillSelector.Length; ++i) {
            if (null != _skillSelector[i])
                _skillSelector[i].UpdateSelector();
        }
    }

    /// <summary>
    /// Picks a random owned drop object when there is one. All selectors are reset in a first pass
    /// and only then updated and auto-filled in a second pass, so no slot is filled while another
    /// still holds its old choice.
    /// </summary>
    public void SkillAutoSetting() {
        int cnt = SingletonBase<GuardianBattleManager>.Instance.ownDropObjectIDList.size;
        if(0 < cnt) {
            // The int overload excludes the upper bound: with cnt 3, index is 0, 1 or 2.
            int index = Random.Range(0, cnt);
            string dropObjectID = SingletonBase<GuardianBattleManager>.Instance.ownDropObjectIDList[index];
            TableDataDef.GuardianBattleDropObjectData data = SingletonBase<DataManager>.Instance.guardianBattleDropObjectTable[dropObjectID];
            GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.ChangeDropObject(data);
        }

        for (int x = 0; x < _skillSelector.Length; x++) {
            if (null != _skillSelector[x])
                _skillSelector[x].ResetSkill();
        }

        for (int x = 0; x < _skillSelector.Length; x++) {
            if (null != _skillSelector[x]) {
                _skillSelector[x].UpdateSelector();
                _skillSelector[x].AutoSetting();
            }
        }

        GameUIScript.Instance.gBattleSettingUI.UpdateTotalDefencePoint();
    }

    /// <summary>
    /// Called after a selector changes its condition1. When that value is "HP", the other "HP"
    /// selectors refresh their condition2 combo with no list. Every other non-"HP" selector gets
    /// the condition2 values that the remaining selectors use under its own condition1.
    /// </summary>
    public void UpdateSkillCondition2(GBattleSettingSkillSelector ignoreSelector, string condition1) {
        BetterList<string> condition2ids = null;
  
        if(condition1 == "HP") {
            for (int x = 0; x < _skillSelector.Length; x++) {
                if (_skillSelector[x] != ignoreSelector && _skillSelector[x].skillInfo.condition1 == "HP")
                    _skillSelector[x].Condition2ComboUpdate(condition1, null);
            }
        }

        for (int x = 0; x < _skillSelector.Length; x++) {
            if(_skillSelector[x] != ignoreSelector && _skillSelector[x].skillInfo.condition1 != "HP") {
                condition2ids = UsedOtherCondition2(_skillSelector[x], _skillSelector[x].skillInfo.condition1);
                _skillSelector[x].Condition2ComboUpdate(_skillSelector[x].skillInfo.condition1, condition2ids);
            }
        }
    }

    /// <summary>
    /// Collects the non-empty condition2 values that the other selectors report for condition1,
    /// skipping null slots and ignoreSelector. If two other selectors report one value and an empty
    /// string, the list holds one entry.
    /// </summary>
    public BetterList<string> UsedOtherCondition2(GBattleSettingSkillSelector ignoreSelector, string condition1) {
        BetterList<string> usedCondition2 = new BetterList<string>();

        usedCondition2.Clear();
        for (int x = 0; x < _skillSelector.Length; x++) {
            if (null != _skillSelector[x] && _skillSelector[x] != ignoreSelector) {
                string condition2 = _skillSelector[x].UsedCondtion2(condition1);
                if (!string.IsNullOrEmpty(condition2))
                    usedCondition2.Add(condition2);
            }
        }
        return usedCondition2;
    }
    /// <summary>
    /// Rebuilds all panel content from currentGuardian. With no guardian it blanks the labels,
    /// clears the drop object and hides the selectors; both branches end by refreshing the total
    /// DP.
    /// </summary>
    private void SetGuardianInfo() {
        if (null != currentGuardian) {
            // Name prefix: a star with the grade, then " Rare" when rare is 1. Grade 5 with rare 1
            // gives "★5 Rare " before the name.
            _guardianName.ChangeStringID(currentGuardian.itemData.nameID,
                                        string.Format("★{0}{1} ",
                                        currentGuardian.itemData.grade,
                                        (1 == currentGuardian.itemData.rare)? " Rare" : string.Empty));

            if (currentGuardian.level >= currentGuardian.itemData.maxLevel) {
                _expGauge.fillAmount = 1.0f;
                _expText.text = "Max";
            } else {
                TableDataDef.ItemExpData expData = SingletonBase<DataManager>.Instance.itemExpTable[currentGuardian.itemData.accrueExpType, currentGuardian.level];
                if(null != expData) {
                    // Progress is exp over levelUpExp, taken from the table for this accrue type
                    // and level: 150 of 600 gives 0.25, a quarter-filled gauge and a label built
                    // from 25. With no table row, the gauge and label keep their previous values.
                    double per = (currentGuardian.exp) / (double)expData.levelUpExp;
                    if (currentGuardian.level >= currentGuardian.itemData.maxLevel) {
                        _expGauge.fillAmount = 1.0f;
                        _expText.text = "Max";
                    } else {
                        _expGauge.fillAmount = (float)per;
                        _expText.text = string.Format("{0}%", ConstVar.DoubleToString(per * 100, 1, false));
                    }
                }
            }

            int atk, hp, dex, dp;

            // Stats come from the grow table for this item and level and are shown with thousands
            // separators: "#,##0" turns 12345 into "12,345".
            SingletonBase<DataManager>.Instance.itemGrowTable.GuardianStatus(currentGuardian.itemData, currentGuardian.level, out atk, out hp, out dex, out dp);
            
            _attackValue.text = atk.ToString("#,##0");
            _hpValue.text = hp.ToString("#,##0");
            _dexValue.text = dex.ToString("#,##0");
            _dpValue.text = dp.ToString("#,##0");

            // Labels are packed: only skill IDs that resolve to table data take a slot. With three
            // IDs where the second yields null, slots 0 and 1 show the first and third, and the
            // next loop hides slots 2 and 3. At most four IDs are read, so both arrays need at
            // least four entries.
            int index = 0;
            string[] skillIds = (null != currentGuardian)? currentGuardian.takeSkills : null;
            if (null != skillIds) {
                for (int x = 0; x < 4; x++) {
                    TableDataDef.GuardianSkillData skillData = null;
                    if (skillIds.Length > x)
                        skillData = SingletonBase<DataManager>.Instance.guardianSkillSetTable[skillIds[x]];
                    if (null != skillData) {
                        _skillName[index].gameObject.SetActive(true);
                        _skillName[index].text = SingletonBase<DataManager>.Instance.stringTable[skillData.nameID];
                        _skillDecTooltip[index].gameObject.SetActive(true);
                        _skillDecTooltip[index].SetString(SingletonBase<DataManager>.Instance.stringTable["211"], skillData.GetDecStr());
                        index++;
                    }
                }
            }

            for(int x = index; x < 4; x++) {
                _skillName[x].gameObject.SetActive(false);
                _skillDecTooltip[x].gameObject.SetActive(false);
            }

            if (null != _guardian) {
                DestroyImmediate(_guardian.gameObject);
                _guardian = null;
            }

            // Loads the prefab from Resources under "Guardian/", places it under the screen's
            // preview anchor at local origin and unit scale, and starts its idle animation.
            GameObject monPrefab = Resources.Load("Guardian/" + currentGuardian.itemData.prefab) as GameObject;
            _guardian = GameUtil.SafeInstantiate(monPrefab.GetComponent<GuardianMonster>(), true, GameUIScript.Instance.gBattleSettingUI.previewGuardian);
            _guardian.transform.localPosition = Vector3.zero;
            _guardian.transform.localScale = Vector3.one;
            _guardian.PlayUnitAnim("Idle");

            // On first view, tempSaveData is seeded with a copy of the saved skill infos, so
            // SaveCurrentSetting never writes into the saved ones.
            if(null == currentGuardian.tempSaveData) {
                currentGuardian.tempSaveData = new TypeDef.GuardianInfo.TempSaveData();
                currentGuardian.tempSaveData.skillInfos = GuardianBattleManager.CopySkillInfos(currentGuardian.skillInfos);
                currentGuardian.tempSaveData.dropObject = currentGuardian.dropObject;
            }

            // Syncs the drop-object picker to the staged value, so discarding edits also reverts
            // the picker.
            GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.ChangeDropObject(currentGuardian.tempSaveData.dropObject);

            // The same two-pass pattern: reset every selector, then activate and initialise each
            // one. The first argument marks slots below _maxSkillSlot as usable.
            for (int x = 0; x < _skillSelector.Length; x++) {
                if (null != _skillSelector[x])
                    _skillSelector[x].ResetSkill();
            }

            for (int x = 0; x < _skillSelector.Length; x++) {
                if (null != _skillSelector[x]) {
                    _skillSelector[x].gameObject.SetActive(true);
                    _skillSelector[x].InitSelector((x < _maxSkillSlot), currentGuardian.takeSkills, currentGuardian, x);
                }
            }
        } else {
            _guardianName.ChangeStringID(string.Empty);
            _expGauge.fillAmount = 0.0f;
            _expText.text = "0%";
            _attackValue.text = string.Empty;
            _hpValue.text = string.Empty;
            _dexValue.text = string.Empty;
            _dpValue.text = string.Empty;

            GameUIScript.Instance.gBattleSettingUI.dropObjectSetting.ChangeDropObject(null);
            for (int x = 0; x < _skillSelector.Length; x++) {
                if (null != _skillSelector[x])
                    _skillSelector[x].gameObject.SetActive(false);
            }
        }

        // Runs in both branches so that the total DP shown matches the new selector state.
        GameUIScript.Instance.gBattleSettingUI.UpdateTotalDefencePoint();
    }

    public void PurchaseGuardianSkillSlot() {
        // Purchase is offered only while the extended slot count is below GBattleMaxSkillSlot from
        // the user literal table; otherwise only a notice is shown.
        if (SingletonBase<GuardianBattleManager>.Instance.extGuardianSkillSlot < SingletonBase<DataManager>.Instance.userLiteralTable.GBattleMaxSkillSlot) {
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.BUY_CANCEL, "535", new EventDelegate.Callback(PurchaseProcess));
        } else
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue("260");
    }

    /// <summary>
    /// Looks up the skill-slot product and, if it exists, requests the purchase. On success it
    /// applies the new cost and slot count, recomputes _maxSkillSlot, initialises the newly
    /// unlocked selectors (those not yet usable) and refreshes the top UI. The loop indexes
    /// _skillSelector up to _maxSkillSlot, so the array must be at least that long.
    /// </summary>
    void PurchaseProcess() {
        TableDataDef.GameItemData gameItemData;

        gameItemData = SingletonBase<DataManager>.Instance.gameItemTable[TypeDef.EProductType.GUARDIAN_SKILL_SLOT];
        if(null != gameItemData) {
            SingletonBase<PacketManager>.Instance.RequestPurchaseGBattleSkillSlot(gameItemData.id, gameItemData.cost, (ok, gameItemTID, cost, remainMoney, newskillSlot) => {
                if(ok) {
                    SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue("236");
                    SingletonBase<PlayInfomation>.Instance.ChangeCost(cost, remainMoney);
                    SingletonBase<GuardianBattleManager>.Instance.ChangeGuardianSkillSlot(newskillSlot);
                    _maxSkillSlot = SingletonBase<GuardianBattleManager>.Instance.maxGuardianSkillCount;
                    for (int x = 0; x < _maxSkillSlot; x++) {
                        if(null != _skillSelector[x] && !(_skillSelector[x].isUsable)) {
                            _skillSelector[x].gameObject.SetActive(true);
                            _skillSelector[x].InitSelector(true, currentGuardian.takeSkills, currentGuardian, x);
                        }
                    }

                    GameUIScript.Instance.gBattleSettingUI.UpdateTopUI();
                    SingletonBase<TrackingManager>.Instance.InAppPurchasing("GBattleSkillSlot");
                } else
                    SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue("207");
            });
        }
    }

    public void SaveCurrentGuardian() {
        // Refuses to save over budget: used 18 plus other 12 is 30, and against a total of 25 this
        // shows a notice. Otherwise, when anything changed here or elsewhere, it confirms, stages
        // the edits and sends the manager's changed data.
        if (UsedDefencePoint + _otherDP > SingletonBase<GuardianBattleManager>.Instance.totalDefencePoint)
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.OK, "547");
        else if (null != currentGuardian && (isChangedSetting || CheckAllChanged())) {
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.YES_NO, "492",
                new EventDelegate.Callback(() => {
                    SaveCurrentSetting(true);
                    SaveGuardianSetting(SingletonBase<GuardianBattleManager>.Instance.ChangedGuardianData());
                }));
        }
    }

    /// <summary>
    /// Here the DP check runs only after the user confirms, and a failed check shows a notice
    /// without calling callback. Declining discards the edits and then calls callback; with nothing
    /// changed, callback runs at once.
    /// </summary>
    public void SaveAndExit(EventDelegate.Callback callback) {
        if (null != currentGuardian && (isChangedSetting || CheckAllChanged())) {
            SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.YES_NO_CANCEL, "492",
                new EventDelegate.Callback(() => {
                    if (UsedDefencePoint + _otherDP > SingletonBase<GuardianBattleManager>.Instance.totalDefencePoint)
                        SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.OK, "547");
                    else {
                        SaveCurrentSetting(true);
                        SaveGuardianSetting(SingletonBase<GuardianBattleManager>.Instance.ChangedGuardianData(), callback);
                    }
                }),
                new EventDelegate.Callback(() => {
                    SaveCurrentSetting(false);
                    if (null != callback)
                        callback();
                }));
        } else {
            if (null != callback)
                callback();
        }
    }

    /// <summary>
    /// True when the shown guardian is not the manager's selected one, or when any inventory
    /// guardian reports isChanged. It reads currentGuardian.itemUID, so it needs a guardian.
    /// </summary>
    private bool CheckAllChanged() {
        if (SingletonBase<GuardianBattleManager>.Instance.selectedGuardianUID != currentGuardian.itemUID)
            return true;

        foreach (TypeDef.GuardianInfo info in SingletonBase<GuardianBattleManager>.Instance.guardianInven) {
            if (info.isChanged)
                return true;
        }
        return false;
    }

    /// <summary>
    /// On success it records the shown guardian as selected, lets the manager mark its temp data as
    /// saved, then runs callback. On failure it offers a retry that resends the same settings
    /// array.
    /// </summary>
    private void SaveGuardianSetting(NetParam.GuardianSetting[] guardianSettings, EventDelegate.Callback callback = null) {
        SingletonBase<PacketManager>.Instance.RequestSetGuardianAll(currentGuardian.itemUID, guardianSettings, (bool ok) => {
            if(ok) {
                SingletonBase<GuardianBattleManager>.Instance.selectedGuardianUID = currentGuardian.itemUID;
                SingletonBase<GuardianBattleManager>.Instance.GuardianTempDataSaved();

                if (null != callback)
                    callback();
            } else {
                SingletonBase<PlayInfomation>.Instance.topmostUI.ShowNoticeDialogue(EPopupButtonType.RETRY_CANCEL, "548",
                    new EventDelegate.Callback(() => {
                        SaveGuardianSetting(guardianSettings);
                    }));
            }
        });
    }
}
