/*
 * Drives a fill-bar gauge with a count label. InitGauge picks the label format and the total, then
 * assigns current. The current setter clamps the value, updates the fill and the label, and
 * flashes the back sprite whenever the value rises. The format comes from the string-table entry
 * for the given ID, otherwise from the ID text itself, otherwise from a default number pattern.
 */
using UnityEngine;
using System.Collections;

public class MonsterSkillGauge : MonoBehaviour
{
    [SerializeField] UISprite _stageGauge;
    [SerializeField] UISprite _stageGaugeBack;
    [SerializeField] UILabel _stageCount;

    private string _fmtString;
    private bool _bPrintOnlyCurrent;

    private int _total;
    private int _current;

    public int current
    {
        get
        {
            return this._current;
        }
        set
        {
            int oriValue = this._current;

            // The value is clamped to 0.._total, so with a total of 10 a value of 15 becomes 10
            // and the fill becomes 1.0.
            this._current = Mathf.Clamp(value, 0, _total);
            this._stageGauge.fillAmount = (float)_current / (float)_total;

            if (_fmtString != null)
            {
                if (_bPrintOnlyCurrent)
                    this._stageCount.text = string.Format(_fmtString, this._current);
                else
                    this._stageCount.text = string.Format(_fmtString, this._current, this._total);
            }

            if (oriValue < this._current)
            {
                // The flash is stopped before it is started, so it restarts from zero instead of
                // two coroutines driving the same alpha at once.
                base.StopCoroutine("ConditionUpEffect");
                base.StartCoroutine("ConditionUpEffect");
            }
        }
    }
    

    public void InitGauge(int total, int initValue, string fmtStringTableID, bool bPrintOnlyCurrent, ParticleSystem effect)
    {
        base.gameObject.SetActive(true);

        this._stageGaugeBack.alpha = 0.0f;

        this._bPrintOnlyCurrent = bPrintOnlyCurrent;

        this._fmtString = null;

        string fmtStringTable = SingletonBase<DataManager>.Instance.stringTable[fmtStringTableID];
        if (fmtStringTable != null)
            this._fmtString = SingletonBase<DataManager>.Instance.stringTable[fmtStringTableID];

        // If there is no table text, the ID is used as a literal format string.
        if (string.IsNullOrEmpty(this._fmtString))
            this._fmtString = fmtStringTableID;

        if (string.IsNullOrEmpty(this._fmtString))
        {
            if (_bPrintOnlyCurrent)
                this._fmtString = "{0:#,##0}";
            else
                this._fmtString = "{0:#,##0} / {1:#,##0}";
        }

        // A total of zero or less becomes 1, which keeps the fill division's divisor nonzero.
        this._total = Mathf.Clamp(total, 1, int.MaxValue);

        this.current = initValue;
    }

    public void Show()
    {
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        base.gameObject.SetActive(false);
    }

    IEnumerator ConditionUpEffect()
    {
        float alphaSpeed = 5.0f;
        this._stageGaugeBack.alpha = 0.0f;
        // At a speed of 5 per second, the alpha reaches 1 in about 0.2s. The speed then flips
        // sign, the alpha falls back to 0 in the same time, and the loop breaks.
        while (alphaSpeed != 0)
        {
            this._stageGaugeBack.alpha += Time.deltaTime * alphaSpeed;

            if (this._stageGaugeBack.alpha >= 1.0f)
            {
                alphaSpeed *= -1.0f;
                this._stageGaugeBack.alpha = 1.0f;
            }
            else if (this._stageGaugeBack.alpha <= 0.0f)
            {
                this._stageGaugeBack.alpha = 0.0f;
                break;
            }

            yield return null;
        }
    }
}
