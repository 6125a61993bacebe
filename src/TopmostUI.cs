using UnityEngine;

/// <summary>
/// The top UI root: notice dialog, item tooltip, the atlas of the current language and the screen
/// width. Registers itself with PlayInfomation.
/// </summary>
public class TopmostUI : MonoBehaviour {

	[SerializeField] private PopUpDialogue _popUpDialogue;

	[SerializeField] private LobbyToolTip _lobbyToolTip;

	// One atlas per TypeDef.ELanguageType.
	[SerializeField] private UIAtlas[] _languageAtlas;
	public UIAtlas currentAtlas { get { return _languageAtlas[(int)SingletonBase<PlayInfomation>.Instance.languageType]; } }

	public float screenWidth { get { return tk2dCamera.Instance.NativeScreenExtents.width; } }

	void Awake() {
		SingletonBase<PlayInfomation>.Instance.topmostUI = this;
		_popUpDialogue.initUI();
	}

	public void ShowNoticeDialogue(string stringID) {
		ShowNoticeDialogue(EPopupButtonType.OK, stringID);
	}

	public void ShowNoticeDialogue(EPopupButtonType popupType, string stringID, EventDelegate.Callback button1CB = null, EventDelegate.Callback button2CB = null) {
		_popUpDialogue.ShowDialogue(popupType, string.Empty, SingletonBase<DataManager>.Instance.stringTable[stringID], button1CB, button2CB);
	}

	public void ShowToolTip(LobbyToolTip.ToolTipType toolTipType, string id, TypeDef.ECharacterJob job) {
		_lobbyToolTip.ShowToolTip(toolTipType, id, job);
	}
}
