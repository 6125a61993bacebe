/*
 * Shows one character skill as a button. InitData reads the selected character's learned level for
 * the skill and shows either the unlock level and gold cost or the current and maximum level, then
 * CheckUpgrade decides whether the upgrade marker appears. OnSelected passes the skill ID to
 * OnSkillSelected, and SelectedButton toggles the highlight. EffectOn can be sent to every button,
 * but only the button whose skill matches plays the shared learn or upgrade effect at its own
 * position.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour
{
    public delegate void SkillSelected(string skillID);

    [SerializeField]
    private UISprite skillIcon;

    [SerializeField]
    private UILabel skillLV;

    [SerializeField]
    private UILabel skillPurchaseLV;

    [SerializeField]
    private UISprite _selectImage;

    [SerializeField]
    private CostUI _costUI;

    [SerializeField]
    private UISprite _ableUpgradeImage;

    public SkillSelected OnSkillSelected;

    public TableDataDef.CharSkillData skillData { get; private set; }
    public UISprite skillIconSPrite { get { return this.skillIcon; } }

    public void InitData(TableDataDef.CharSkillData data)
    {
        // The highlight is cleared before the null check, so even a null call resets selection.
        this._selectImage.gameObject.SetActive(false);

        if (data == null) return;

        var playerData = PlayInfomation.Instance.selectedCharacter;

        this.skillData = data;

        int currSkillLevel = 0;
        // TryGetValue leaves currSkillLevel at 0 when the skill is not learned, and 0 marks an
        // unlearned skill below.
        playerData.learnSkillInfo.TryGetValue(data.skillID, out currSkillLevel);
        var skillInfo = DataManager.Instance.characterSkillLevelTable[playerData.job, data.skillID, currSkillLevel];        


        this.skillIcon.spriteName = this.skillData.iconName;

        // When no row exists for the current level, as for an unlearned skill at level 0, the
        // level 1 row supplies the unlock level and gold cost shown.
        if(skillInfo == null)
        {
            skillInfo = DataManager.Instance.characterSkillLevelTable[playerData.job, data.skillID, 1];
        }
        

        if (currSkillLevel == 0)
        {
            this.skillLV.gameObject.SetActive(false);
            this.skillPurchaseLV.gameObject.SetActive(true);

            this.skillPurchaseLV.text = string.Format("Lv.{0}", skillInfo.unlockLevel);

            // The icon is gray until the character reaches the unlock level; with unlock level 10
            // it is gray at level 9 and white at level 10.
            if (skillInfo.unlockLevel <= playerData.level)
                this.skillIcon.color = Color.white;
            else
                this.skillIcon.color = Color.gray;

            this._costUI.gameObject.SetActive(true);
            this._costUI.SetCost(string.Format("G{0}", skillInfo.unlockGold), null);
        }
        else
        {
            this.skillLV.gameObject.SetActive(true);
            this.skillPurchaseLV.gameObject.SetActive(false);

            // Shows the current level over the maximum level from the skill level table.
            this.skillLV.text = string.Format(".{0}/{1}", currSkillLevel, DataManager.Instance.characterSkillLevelTable.MaxSkillLv(playerData.job, data.skillID));
            this.skillIcon.color = Color.white;
            this._costUI.gameObject.SetActive(false);
        }

        CheckUpgrade(currSkillLevel);
    }

    public void OnSelected()
    {
        if (this.OnSkillSelected != null)
            this.OnSkillSelected(this.skillData.skillID);
    }

    public void SelectedButton(bool selected)
    {
        if (selected)
            this._selectImage.gameObject.SetActive(true);
        else
            this._selectImage.gameObject.SetActive(false);
    }

    public void EffectOn(string skillID)
    {
        var learnEffect = LobbyUIManager.Instance.characterSkillUI.learnEffect;
        var upgradeEffect = LobbyUIManager.Instance.characterSkillUI.upgradeEffect;

        if (this.skillData.skillID == skillID)
        {
            int currSkillLevel = 0;
            PlayInfomation.Instance.selectedCharacter.learnSkillInfo.TryGetValue(skillID, out currSkillLevel);

            // A skill now at level 1 has just been learned, so it gets the learn effect; any other
            // level gets the upgrade effect.
            if (currSkillLevel == 1)
            {
                if (learnEffect != null)
                {
                    learnEffect.gameObject.SetActive(true);
                    // The effect objects are shared through characterSkillUI, so each play first
                    // moves them onto this button.
                    learnEffect.transform.position = this.transform.position;
                    learnEffect.Play();

                    AudioManager.Instance.Play(LobbyUIManager.Instance.characterSkillUI._learnSound);
                }
            }
            else
            {
                if (upgradeEffect != null)
                {
                    upgradeEffect.gameObject.SetActive(true);
                    upgradeEffect.transform.position = this.transform.position;
                    upgradeEffect.Play();

                    AudioManager.Instance.Play(LobbyUIManager.Instance.characterSkillUI._upgradeSound);
                }
            }
        }
    }

    private void CheckUpgrade(int skillLv)
    {
        // NOTE: 기존 업그레이드 이미지 제거
        _ableUpgradeImage.gameObject.SetActive(false);

        if (skillLv <= 0)
        {
            // NOTE: 배우지 않음
            return;
        }

        var playerData = PlayInfomation.Instance.selectedCharacter;
        // Looks up the row for the next level; a missing row means the skill is already at its
        // last level.
        TableDataDef.CharSkillLevelData nextSkill = DataManager.Instance.characterSkillLevelTable[playerData.job, skillData.skillID, skillLv + 1];

        if (nextSkill == null)
        {
            // NOTE: 이후 스킬 없음
            return;
        }

        // Example: a skill learned at level 2 whose level 3 unlocks at 15 shows the marker once
        // the character reaches level 15.
        if (nextSkill.unlockLevel <= playerData.level)
        {
            // NOTE: 이후 스킬 있고 레벨로 습득 가능
            _ableUpgradeImage.gameObject.SetActive(true);
        }
    }
}
