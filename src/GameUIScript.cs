using UnityEngine;

/// <summary>
/// Play scene HUD root: bottom HUD, guardian-battle setting screen and the item option counters.
/// </summary>
public class GameUIScript : MonoBehaviour {

	static public GameUIScript Instance { get; private set; }

	[SerializeField] private GameBottomUI _bottomUI;
	public GameBottomUI bottomUI { get { return _bottomUI; } }

	[SerializeField] private GBattleSettingUI _gBattleSettingUI;
	public GBattleSettingUI gBattleSettingUI { get { return _gBattleSettingUI; } }

	// One counter label per item option slot.
	[SerializeField] private UILabel[] _optionCountLabels = new UILabel[0];

	private ItemOptionBase[] _itemOptions;

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	public void SetItemOption(ItemOptionBase[] itemOptions) {
		_itemOptions = itemOptions;
		UpdateOptionCount();
	}

	/// <summary>
	/// Shows each option's decision count in its slot label; hidden for no option or a count of -1.
	/// </summary>
	public void UpdateOptionCount() {
		for(int i = 0; i < _optionCountLabels.Length; i++) {
			ItemOptionBase option = (_itemOptions != null && i < _itemOptions.Length) ? _itemOptions[i] : null;
			bool show = (option != null && option.optionDecisionCount != -1);
			_optionCountLabels[i].gameObject.SetActive(show);
			if(show) { _optionCountLabels[i].text = option.optionDecisionCount.ToString(); }
		}
	}
}
