using UnityEngine;

/// <summary>
/// A price: the currency icon and the amount.
/// </summary>
public class CostUI : MonoBehaviour {

	[SerializeField] private UISprite _icon;
	[SerializeField] private UILabel _amount;

	/// <summary>
	/// A currency string, when given, is written before the amount.
	/// </summary>
	public void SetCost(string cost, string currency = null) {
		switch(ConstVar.toCostType(cost)) {
		case TypeDef.ECostType.GOLD:
			_icon.spriteName = "Shop_Gold_04";
			break;
		case TypeDef.ECostType.CASH:
			_icon.spriteName = "Shop_CashIcon_04";
			break;
		case TypeDef.ECostType.JEWEL:
			_icon.spriteName = "Shop_Jewel_04";
			break;
		}
		_amount.text = currency + string.Format("{0:#,##0}", ConstVar.toCostValue(cost));
	}

	public void SetGold(int gold) {
		SetCost(string.Format("G{0}", gold));
	}
}
