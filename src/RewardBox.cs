/*
 * A reward box that can be picked from a group and opened to show an item or a currency amount.
 * OnEnable resets it to a closed box that cannot be clicked. SetRewardItem or SetRewardCost fills
 * rewardInfo and the reward sprites. SelectReady then turns on the collider, and a click goes
 * through OnSelectReward to the OnBoxSelect callback. SelectBox disables the collider and returns
 * the opening coroutine so the caller can yield on it. NoSelectBoxScene disables it without
 * opening, and ShowItem briefly shows the reward.
 */
using UnityEngine;
using System.Collections;

public class RewardBox : MonoBehaviour {
    [SerializeField] private GameObject _closeBox;
    [SerializeField] private GameObject _openBox;
    [SerializeField] private GameObject _rewardRoot;
    [SerializeField] private UISprite _rewardItem;
    [SerializeField] private UISprite _rewardItemGradeMark;
    [SerializeField] private UILabel _rewardItemCost;

    public delegate void BoxSelect(RewardBox box);
    public BoxSelect OnBoxSelect = null;
    
    /// <summary>
    /// Holds either an item or a cost string, never both: each setter nulls the other field.
    /// </summary>
    private TypeDef.RewardInfo rewardInfo = new TypeDef.RewardInfo();

    void OnEnable() {
        // The collider stays off until SelectReady, so a freshly enabled box cannot be picked
        // before it is ready.
        _closeBox.GetComponent<BoxCollider>().enabled = false;
        _closeBox.SetActive(true);
        _openBox.SetActive(false);
        _rewardRoot.SetActive(false);
    }

    internal void SetRewardItem(TableDataDef.ItemTableData itemData) {
        rewardInfo.item = itemData;
        rewardInfo.cost = null;
        _rewardItem.spriteName = itemData.detailResName;
        _rewardItemGradeMark.gameObject.SetActive(true);
        // The grade is appended to the sprite name, e.g. grade 3 gives "Common_IconGrade3".
        _rewardItemGradeMark.spriteName = string.Format("Common_IconGrade{0}", itemData.grade);
        _rewardItemCost.gameObject.SetActive(false);
    }

    internal void SetRewardCost(string cost) {
        TypeDef.ECostType type = ConstVar.toCostType(cost);
        int value = ConstVar.toCostValue(cost);
        rewardInfo.item = null;
        rewardInfo.cost = cost;
        // A cost type other than GOLD, CASH or JEWEL leaves whatever sprite was set before.
        switch (type) {
        case TypeDef.ECostType.GOLD:
            _rewardItem.spriteName = "Shop_Gold_04";
            break;
        case TypeDef.ECostType.CASH:
            _rewardItem.spriteName = "Shop_CashIcon_04";
            break;
        case TypeDef.ECostType.JEWEL:
            _rewardItem.spriteName = "Shop_Jewel_04";
            break;
        }
        _rewardItemGradeMark.gameObject.SetActive(false);
        _rewardItemCost.gameObject.SetActive(true);
        // "#,##0" groups thousands with the current culture's separator, e.g. 12500 becomes
        // "12,500".
        _rewardItemCost.text = string.Format("{0:#,##0}", value);
    }

    internal void SelectReady() {
        GetComponent<RuntimeChangeScale>().Play(1f, 0.1f);
        _closeBox.GetComponent<BoxCollider>().enabled = true;
        // Depth 2 is undone to 0 by NoSelectBoxScene for boxes that are not opened.
        _closeBox.GetComponent<UISprite>().depth = 2;
    }

    /// <summary>
    /// The returned coroutine shows the reward for 1.5 s, runs the scale Play over 0.3 s and then
    /// hides it, about 1.8 s in total.
    /// </summary>
    internal Coroutine ShowItem() {
        return StartCoroutine(ShowingItem());
    }

    IEnumerator ShowingItem() {
        _rewardRoot.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        _rewardRoot.GetComponent<RuntimeChangeScale>().Play(0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        _rewardRoot.SetActive(false);
    }

    internal Coroutine SelectBox(ParticleSystem openEffect, AudioClip itemShowSound) {
        // The collider is switched off first so that a second click cannot start another opening.
        _closeBox.GetComponent<BoxCollider>().enabled = false;
        return StartCoroutine(BoxOpenScene(openEffect, itemShowSound));
    }
    IEnumerator BoxOpenScene(ParticleSystem openEffect, AudioClip itemShowSound) {
        var objShake = GetComponent<ObjectShake>();
        if (objShake != null) { objShake.PlayShake(5); }
        // The shake is only waited on when the component exists; the null check keeps the loop
        // from running otherwise.
        while (objShake != null && objShake.IsPlaying) { yield return null; }
        ScreenFadeInOut.Instance.FadeOutWhite(5f);
        yield return new WaitForSeconds(0.1f);
        // The swap happens 0.1 s into the white fade-out, so the change from closed to open box
        // falls inside the fade.
        _closeBox.SetActive(false);
        _openBox.SetActive(true);
        openEffect.transform.position = transform.position;
        GameUtil.Instance.PlayParticleEndDeactive(openEffect);
        ScreenFadeInOut.Instance.FadeInWhite(5f);
        _openBox.GetComponent<UISprite>().depth = 0;
        AudioManager.Instance.Play(itemShowSound);
        _rewardRoot.SetActive(true);
        Vector2 startPos = transform.position;
        // The reward root is placed 30 units above the box. It is then moved from the box's world
        // position to that raised position while its scale plays. The coroutine ends only when the
        // move stops playing.
        _rewardRoot.transform.localPosition = new Vector3(0f, 30f, 0f);
        _rewardRoot.GetComponent<RuntimeChangePosition>().Play(startPos
                                                              , _rewardRoot.transform.position
                                                              , new Vector2(0f, 0.7f));
        _rewardRoot.GetComponent<RuntimeChangeScale>().Play(0f, 1f, 0.3f);
        while (_rewardRoot.GetComponent<RuntimeChangePosition>().playing) { yield return null; }
    }

    internal void NoSelectBoxScene() {
        GetComponent<RuntimeChangeScale>().Play(0.9f, 0.2f);
        _closeBox.GetComponent<BoxCollider>().enabled = false;
        _closeBox.GetComponent<UISprite>().depth = 0;
    }

    public void OnSelectReward() {
        // With no listener attached, a click does nothing.
        if (OnBoxSelect != null) {
            OnBoxSelect(this);
        }
    }
}
