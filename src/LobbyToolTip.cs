using UnityEngine;

/// <summary>
/// Lobby tooltip; for an item it shows the item's icon and grade mark.
/// </summary>
public class LobbyToolTip : MonoBehaviour {

	public enum ToolTipType {
		SHOW_ITEM_TOOL_TIP,
	}

	[SerializeField] private UISprite _itemIcon;
	[SerializeField] private UISprite _itemGrade;

	public void ShowToolTip(ToolTipType toolTipType, string id, TypeDef.ECharacterJob job) {
		gameObject.SetActive(true);
		if(toolTipType == ToolTipType.SHOW_ITEM_TOOL_TIP) {
			TableDataDef.ItemTableData itemData = SingletonBase<DataManager>.Instance.GetItemData(id);
			_itemIcon.spriteName = itemData.detailResName;
			_itemGrade.spriteName = "Common_IconGrade" + itemData.grade;
		}
	}
}
