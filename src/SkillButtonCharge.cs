/*
 * A charge-based skill button. InitSkillData sets the maximum and then the current charge.
 * IncreaseChargePoint adds charge, and the currentCharge setter clamps it, updates the fill and
 * switches the skill on once at full charge. In allowed game states OnClick calls OnUseSkill and
 * empties the charge when that returns true. ButtonActive toggles the collider, the tint and the
 * looping full-charge effect.
 */
using UnityEngine;
using System.Collections;

public class SkillButtonCharge : MonoBehaviour {
    [SerializeField] private GameObject _imageRoot;
    [SerializeField] private UISprite   _iconFront;
    [SerializeField] private UISprite   _iconBack;
    [SerializeField] private ParticleSystem _fillMaxEffect;
    [SerializeField] private ParticleSystem _fillMaxLoopEffect;

    public delegate bool UseSkill();
    public UseSkill OnUseSkill = null;

    private float _maxCharge;
    private float _currentCharge;
    private bool  _skillOn;
    private bool  _activate;
    /// <summary>
    /// The setter ignores every value while _maxCharge is 0 or less. Example: with max 100, setting
    /// 130 clamps to 100, the fill becomes 1 and _skillOn turns true. The burst plays, and the loop
    /// effect plays only if the button is active. The _skillOn guard makes this happen once per
    /// fill.
    /// </summary>
    private float currentCharge {
        get {
            return _currentCharge;
        }
        set {
            if (_maxCharge > 0f) {
                _currentCharge = Mathf.Clamp(value, 0f, _maxCharge);
                _iconFront.fillAmount = _currentCharge / _maxCharge;
                if (Mathf.Approximately(_currentCharge, _maxCharge) && !_skillOn) {
                    _skillOn = true;
                    GameUtil.Instance.PlayParticleEndDeactive(_fillMaxEffect);
                    if (_activate) {
                        GameUtil.Instance.PlayParticleEndDeactive(_fillMaxLoopEffect);
                    }
                }
            }
        }
    }

    void Awake () {
        // The button starts hidden and grey until InitSkillData and ButtonActive change it.
        _imageRoot.gameObject.SetActive(false);
        _fillMaxEffect.gameObject.SetActive(false);
        _fillMaxLoopEffect.gameObject.SetActive(false);
        GetComponent<UISprite>().color = Color.grey;
    }

    public void InitSkillData(float initMaxCharge, float initCurrentCharge, string spriteName) {
        _maxCharge = initMaxCharge;
        // _maxCharge must be assigned first because the setter clamps against it. A null
        // spriteName keeps the icons hidden.
        currentCharge = initCurrentCharge;
        if (spriteName != null) {
            _imageRoot.gameObject.SetActive(true);
            _iconFront.spriteName = spriteName;
            _iconBack.spriteName = spriteName;
        }
    }

    public void IncreaseChargePoint(float newChargePoint) {
        currentCharge += newChargePoint;
        // An increase that reaches full sets _skillOn inside the setter, so that increase plays no
        // pulse. Each call starts its own coroutine, so several can run at once.
        if (!_skillOn) {
            StartCoroutine(Charging());
        }
    }

    public void OnClick() {
        if (GameScript.Instance.gameState != TypeDef.EGameState.NONE &&
            GameScript.Instance.gameState != TypeDef.EGameState.BOSS_READY &&
            GameScript.Instance.gameState != TypeDef.EGameState.GBATTLE_READY &&
            GameScript.Instance.gameState != TypeDef.EGameState.GBATTLE_UI &&
            GameScript.Instance.gameState != TypeDef.EGameState.RESULT_CLEAR &&
            GameScript.Instance.gameState != TypeDef.EGameState.RESULT_FAIL &&
            GameScript.Instance.gameState != TypeDef.EGameState.PAUSE) {
            // Charge is only reset when the callback reports the skill was used.
            if (OnUseSkill != null && _skillOn) {
                if (OnUseSkill()) {
                    _skillOn = false;
                    currentCharge = 0f;
                    GameUtil.Instance.StopParticle(_fillMaxLoopEffect);
                }
            }
        }
    }

    public IEnumerator Charging() 
    {
        RuntimeChangeScale scaler = _imageRoot.GetComponent<RuntimeChangeScale>();
        if (scaler != null) {
            scaler.Play(1f, 3f, 0.1f);
            while (scaler.playing) { yield return null; }
            scaler.Play(1f, 0.1f);
        }
    }

    public void ButtonActive(bool active) {
        _activate = active;
        GetComponent<BoxCollider>().enabled = _activate;
        UISprite image = GetComponent<UISprite>();
        // Turning the button on restarts the loop effect if charge filled while it was inactive,
        // since the setter plays the loop only when _activate is true.
        if (active) {
            image.color = Color.white;
            if (_skillOn) {
                GameUtil.Instance.PlayParticle(_fillMaxLoopEffect);
            }
        }
        else {
            image.color = Color.grey;
            _fillMaxLoopEffect.gameObject.SetActive(false);
        }
    }
}
