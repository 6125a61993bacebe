/*
 * A cooldown skill button. InitSkillData puts it in a clickable cooldown mode or a display-only
 * mode with a faded icon and no collider. While counting is allowed by StartCoolDown, Update
 * lowers currentCoolTime by the frame time. The currentCoolTime setter clamps the time, updates
 * the label and moves between ready (TurnOn) and cooling (TurnOff), with _readyUse preventing
 * repeated switches. OnClick, at zero cooldown and in allowed states, calls OnUseSkill and
 * restarts the full cooldown when it returns true.
 */
using UnityEngine;

public class SkillButtonCoolTime : MonoBehaviour {

    [SerializeField] private GameObject _iconFront;
    [SerializeField] private GameObject _iconBack;
    [SerializeField] private GameObject _notUsed;
    [SerializeField] private UILabel    _coolTimeLabel;
    [SerializeField] private ParticleSystem _fillMaxEffect;

    public delegate bool UseSkill();
    public UseSkill OnUseSkill = null;

    private bool  _clickEnable;
    private bool  _coolDown;
    private bool  _readyUse;
    private float _skillCoolTime;
    private float _currentCoolTime;
    /// <summary>
    /// Example with a 10 s cooldown: setting 4 shows "4", fills (10-4)/10 = 0.6 and calls TurnOff
    /// if ready. Setting -0.5 clamps to 0 and calls TurnOn once. With a cooldown of 0, every value
    /// clamps to 0 and the button is ready at once.
    /// </summary>
    public float currentCoolTime {
        get {
            return _currentCoolTime;
        }
        private set {
            _currentCoolTime = Mathf.Clamp(value, 0f, _skillCoolTime);
            SetCoolTimeText(_currentCoolTime);
            if (!_readyUse && (_currentCoolTime <= 0f || _skillCoolTime <= 0f)) {
                TurnOn();
            }
            else if (_currentCoolTime > 0f) {
                FillImage((_skillCoolTime - currentCoolTime) / _skillCoolTime);
                if (_readyUse) {
                    TurnOff();
                }
            }
        }
    }

    void Update() {
        // The setter's clamp stops the count at 0, and this check then stops further updates.
        if (_clickEnable && _coolDown && currentCoolTime > 0f) {
            currentCoolTime -= Time.deltaTime;
        }
    }

    public void InitSkillData(float newSkillCoolTime, float currentSkillCoolTime, string iconName, bool clickEnable) 
    {
        if (!string.IsNullOrEmpty(iconName)) {
            if (_iconFront != null) {
                _iconFront.SetActive(true);
                UISprite sprite = _iconFront.GetComponent<UISprite>();
                sprite.spriteName = iconName;
            }
            if (_iconBack != null) {
                _iconBack.SetActive(true);
                UISprite sprite = _iconBack.GetComponent<UISprite>();
                sprite.spriteName = iconName;
            }
        }
        _clickEnable = clickEnable;
        // Clearing _readyUse lets the setter below call TurnOn again for a fresh setup.
        _coolDown = false;
        _readyUse = false;
        if (_clickEnable) {
            _skillCoolTime = newSkillCoolTime;
            currentCoolTime = currentSkillCoolTime;
            // Needed because the setter fills the icon but does not show the label when it was not
            // ready. TurnOff shows the label.
            if (!_readyUse) {
                TurnOff();
            }
        }
        else {
            // Display-only mode: a full icon at 60% alpha, no collider and no label.
            FillImage(1f);
            GetComponent<BoxCollider>().enabled = false;
            _iconFront.SetActive(true);
            UISprite sprite = _iconFront.GetComponent<UISprite>();
            Color sc = sprite.color;
            sc.a = 0.6f;
            sprite.color = sc;
            if (_coolTimeLabel != null) { _coolTimeLabel.gameObject.SetActive(false); }
        }
    }

    public void CoolTimeReset() {
        // This writes the backing field directly, skipping the setter, so the label text stays
        // stale but TurnOn hides the label.
        _currentCoolTime = 0f;
        TurnOn();
    }

    public void UpdateSkillUsable(bool usable) {
        if (usable) {
            _notUsed.SetActive(false);
            // The collider is only touched in clickable mode, so a display-only button stays
            // unclickable.
            if (_clickEnable) {
                GetComponent<BoxCollider>().enabled = true;
            }
        }
        else {
            _notUsed.SetActive(true);
            if (_clickEnable) {
                GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// These only gate the countdown in Update; the remaining time is not changed.
    /// </summary>
    public void StartCoolDown() {
        _coolDown = true;
    }

    public void StopCoolDown() {
        _coolDown = false;
    }

    public void OnClick() {
        if (GameScript.Instance.gameState != TypeDef.EGameState.NONE &&
            GameScript.Instance.gameState != TypeDef.EGameState.BOSS_READY &&
            GameScript.Instance.gameState != TypeDef.EGameState.GBATTLE_READY &&
            GameScript.Instance.gameState != TypeDef.EGameState.GBATTLE_UI &&
            GameScript.Instance.gameState != TypeDef.EGameState.RESULT_CLEAR &&
            GameScript.Instance.gameState != TypeDef.EGameState.RESULT_FAIL &&
            GameScript.Instance.gameState != TypeDef.EGameState.PAUSE) {
            if (OnUseSkill != null && currentCoolTime <= 0f) {
                if (OnUseSkill()) {
                    currentCoolTime = _skillCoolTime;
                }
            }
        }
    }

    public void SetCoolTimeText(float cooltime) {
        if (_coolTimeLabel != null) {
            // Rounds up, so 0.3 s shows "1". The label is hidden by TurnOn when the time reaches
            // 0.
            _coolTimeLabel.text = string.Format("{0}", Mathf.CeilToInt(cooltime));
        }
    }

    protected void TurnOn() {
        _readyUse = true;
        // Without click mode, TurnOn only sets the flag and hides the label.
        if (_clickEnable) {
            FillImage(1f);
            if (_fillMaxEffect != null) {
                GameUtil.Instance.PlayParticleEndDeactive(_fillMaxEffect);
            }
        }
        if (_coolTimeLabel != null) { _coolTimeLabel.gameObject.SetActive(false); }
    }

    protected void TurnOff() {
        _readyUse = false;
        // The guard avoids dividing by a zero cooldown.
        if (_skillCoolTime > 0f) {
            FillImage((_skillCoolTime - currentCoolTime) / _skillCoolTime);
            if (_coolTimeLabel != null) { _coolTimeLabel.gameObject.SetActive(true); }
        }
        if (_fillMaxEffect != null) {
            _fillMaxEffect.gameObject.SetActive(false);
        }
    }

    protected void FillImage(float val) {
        if (_iconFront != null) {
            // Reactivates a hidden icon so the new fill is visible.
            if (!_iconFront.activeInHierarchy) {
                _iconFront.SetActive(true);
            }
            _iconFront.GetComponent<UISprite>().fillAmount = val;
        }
    }
}
