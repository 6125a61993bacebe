using UnityEngine;

/// <summary>
/// Drop-object panel of the guardian-battle setting screen: shows the drop object being set up.
/// </summary>
public class GBattleDropObjectSettingUI : MonoBehaviour {

	[SerializeField] private UISprite _dropObjectImage;
	[SerializeField] private UILabel _dropObjectName;

	public TableDataDef.GuardianBattleDropObjectData currentDropObjectData { get; private set; }

	/// <summary>
	/// Shows the drop object's image and name; null clears both.
	/// </summary>
	public void ChangeDropObject(TableDataDef.GuardianBattleDropObjectData dropObject) {
		currentDropObjectData = dropObject;
		if (null != dropObject) {
			_dropObjectImage.spriteName = dropObject.uiImange;
			_dropObjectName.text = SingletonBase<DataManager>.Instance.stringTable[dropObject.nameID];
		} else {
			_dropObjectImage.spriteName = string.Empty;
			_dropObjectName.text = string.Empty;
		}
	}
}
