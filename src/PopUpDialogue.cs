/*
 * Shows a modal message with a title, colored content, an optional cost line and zero to three
 * buttons whose labels and callbacks depend on an EPopupButtonType. ShowDialogue records the type
 * and activates the object, which runs the base class's enable path. It then sets label string IDs
 * through DRARINORLocalization and stores the callbacks. Each button click hides the popup before
 * running its callback, and the back key goes through isBackButtonAction and ClosePopup, which map
 * it onto one of the buttons by type.
 */
using UnityEngine;

public class PopUpDialogue : PopupUIBase
{
	/// <summary>
	/// [확인]
	/// </summary>
	const string _okString = "125";
	/// <summary>
	/// [취소]
	/// </summary>
	const string _cancelString = "99";
	/// <summary>
	/// [예]
	/// </summary>
	const string _yesString = "Btn_Text115";
	/// <summary>
	/// [아니오]
	/// </summary>
	const string _noString = "Btn_Text116";
	/// <summary>
	/// [광고보기]
	/// </summary>
	const string _adViewString = "Btn_Text99";
	/// <summary>
	/// [구매]
	/// </summary>
	const string _buyString = "49";
	/// <summary>
	/// [다시 하기]
	/// </summary>
	const string _retryString = "208";
	/// <summary>
	/// [미션 보기]
	/// </summary>
	const string _missionString = "212";
	/// <summary>
	/// [상점 가기]
	/// </summary>
	const string _shopString = "306";
	/// <summary>
	/// [보관함 가기]
	/// </summary>
	const string _inventoryString = "312";
	/// <summary>
	/// [게임 끝내기]
	/// </summary>
	const string _gameEndString = "187";

	[SerializeField]
	UILabel _title;
	[SerializeField]
	UILabel _content;
	[SerializeField]
	GameObject _costInfo;
	[SerializeField]
	CostUI _costUI;

	[SerializeField]
	GameObject _button1;
	[SerializeField]
	DRARINORLocalization _button1string;
	[SerializeField]
	GameObject _button2;
	[SerializeField]
	DRARINORLocalization _button2string;

	[SerializeField]
	GameObject _button3;
	[SerializeField]
	DRARINORLocalization _button3String;


	/// <summary>
	/// Read by isBackButtonAction and ClosePopup; set by ShowDialogue before the object is
	/// activated.
	/// </summary>
	EPopupButtonType _currentPopupButtonType = EPopupButtonType.OK;
	/// <summary>
	/// Run by the matching OnButtonNClick; cleared once the popup stays hidden after a click.
	/// </summary>
	EventDelegate.Callback _button1Event;
	EventDelegate.Callback _button2Event;
	EventDelegate.Callback _button3Event;

	[SerializeField]
	AudioClip _openSound;

	/// <summary>
	/// The back key is refused for NO_BUTTON and for OK, YES and RETRY when they carry a callback, so
	/// that callback only runs from an actual tap. Every other type reaches ClosePopup.
	/// </summary>
	public override bool isBackButtonAction
	{
		get
		{
			switch(_currentPopupButtonType)
			{
                case EPopupButtonType.NO_BUTTON:
                    return false;
				case EPopupButtonType.OK:
				case EPopupButtonType.YES:
				case EPopupButtonType.RETRY:
					return _button1Event == null;
				default:
					return true;
			}
		}
	}

	/// <summary>
	/// Back-key path, reached through PopupUIClose only when isBackButtonAction allows it.
	/// Two-button types act as a tap on the second button, YES_NO_CANCEL on the third and END on
	/// the first. RETRY_END and NO_BUTTON match no case and leave the popup as it is.
	/// </summary>
	protected override void ClosePopup()
	{
		switch(_currentPopupButtonType)
		{
			case EPopupButtonType.OK:
			case EPopupButtonType.YES:
			case EPopupButtonType.RETRY:
			// With a callback, isBackButtonAction refuses these types before this point, so only
			// the callback-less dialogue is simply hidden.
			if(_button1Event == null)
					gameObject.SetActive(false);
				break;
			case EPopupButtonType.END:
				OnButton1Click();
				break;
			case EPopupButtonType.OK_CANCEL:
			case EPopupButtonType.YES_NO:
			case EPopupButtonType.BUY_CANCEL:
			case EPopupButtonType.RETRY_CANCEL:
			case EPopupButtonType.MISSION_CANCEL:
			case EPopupButtonType.SHOP_NO:
			case EPopupButtonType.INVENTORY_NO:
			case EPopupButtonType.OK_CANCEL_ADVIEW:
			case EPopupButtonType.BUY_CANCEL_ADVIEW:
				OnButton2Click();
				break;
			case EPopupButtonType.YES_NO_CANCEL:
				OnButton3Click();
				break;
		}
	}
	
	/// <summary>
	/// ShowDialogue leaves _content untouched when given empty content, so this clear keeps a
	/// previous message from showing again.
	/// </summary>
	internal void initUI()
	{
		_content.text = string.Empty;
		SingletonBase<AudioManager>.Instance.AndroidLoadSound(true, _openSound);
	}
	
	/// <summary>
	/// The base overload is called first because it ends by hiding _costInfo; the cost line is
	/// shown only after that, and only for a non-empty cost.
	/// </summary>
	internal void ShowDialogue(EPopupButtonType popupType, string title, string content, string currency, string cost, EventDelegate.Callback button1CB = null, EventDelegate.Callback button2CB = null, EventDelegate.Callback button3CB = null)
	{
		ShowDialogue (popupType, title, content, button1CB, button2CB, button3CB);
		if (!string.IsNullOrEmpty (cost)) 
		{
			_costInfo.SetActive (true);
			_costUI.SetCost(cost, currency);
		}
	}

	internal void ShowDialogue(EPopupButtonType popupType, string title, string content, EventDelegate.Callback button1CB = null, EventDelegate.Callback button2CB = null, EventDelegate.Callback button3CB = null)
	{
        _currentPopupButtonType = popupType;

        // When the object was inactive, activation runs PopupUIBase.OnEnable, which raises the
        // background and starts the opening animation.
        gameObject.SetActive (true);
        SingletonBase<AudioManager>.Instance.Play(_openSound);
		_title.text = title;
		if(!string.IsNullOrEmpty(content))
		{
			// Wrapped in a color tag for hex 572a01 and closed by [-]; empty content keeps the old
			// text.
			_content.text = string.Format("[572a01]{0}[-]", content);
		}

		// Sets button labels and visibility: none for NO_BUTTON, one for OK, YES, RETRY and END,
		// three for the ADVIEW types and YES_NO_CANCEL, and two for the rest.
		switch(popupType)
		{
			case EPopupButtonType.NO_BUTTON:
				_button1.SetActive(false);
				_button2.SetActive(false);
				_button3.SetActive(false);
				break;
			case EPopupButtonType.OK:
			case EPopupButtonType.YES:
			case EPopupButtonType.RETRY:
			case EPopupButtonType.END:
				if(popupType == EPopupButtonType.OK)
				{
					_button1string.ChangeStringID(_okString);
				}
				else if(popupType == EPopupButtonType.YES)
				{
					_button1string.ChangeStringID(_yesString);
				}
				else if(popupType == EPopupButtonType.RETRY)
				{
					_button1string.ChangeStringID(_retryString);
				}
				else if(popupType == EPopupButtonType.END)
				{
					_button1string.ChangeStringID(_gameEndString);
				}
				
				_button1.SetActive(true);
				_button2.SetActive(false);
				_button3.SetActive(false);
				break;
			case EPopupButtonType.OK_CANCEL_ADVIEW:
			case EPopupButtonType.BUY_CANCEL_ADVIEW:
			case EPopupButtonType.YES_NO_CANCEL:
				if(popupType == EPopupButtonType.OK_CANCEL_ADVIEW)
				{
					_button1string.ChangeStringID(_okString);
					_button2string.ChangeStringID(_cancelString);
					_button3String.ChangeStringID(_adViewString);
				}
				else if(popupType == EPopupButtonType.BUY_CANCEL_ADVIEW)
				{
					_button1string.ChangeStringID(_buyString);
					_button2string.ChangeStringID(_cancelString);
					_button3String.ChangeStringID(_adViewString);					
				}
				else if(popupType == EPopupButtonType.YES_NO_CANCEL)
				{
					_button1string.ChangeStringID(_yesString);
					_button2string.ChangeStringID(_noString);
					_button3String.ChangeStringID(_cancelString);
				}
				_button1.SetActive(true);
				_button2.SetActive(true);
				_button3.SetActive(true);
				break;

			// A type that reaches here but matches none of the branches still shows two buttons
			// with their previous labels.
			default:
				if(popupType == EPopupButtonType.OK_CANCEL)
				{
					_button1string.ChangeStringID(_okString);
					_button2string.ChangeStringID(_cancelString);
				}
				else if(popupType == EPopupButtonType.YES_NO)
				{
					_button1string.ChangeStringID(_yesString);
					_button2string.ChangeStringID(_noString);
				}
				else if(popupType == EPopupButtonType.BUY_CANCEL)
				{
					_button1string.ChangeStringID(_buyString);
					_button2string.ChangeStringID(_cancelString);
				}
				else if(popupType == EPopupButtonType.RETRY_CANCEL)
				{
					_button1string.ChangeStringID(_retryString);
					_button2string.ChangeStringID(_cancelString);
				}
				else if(popupType == EPopupButtonType.RETRY_END)
				{
					_button1string.ChangeStringID(_retryString);
					_button2string.ChangeStringID(_gameEndString);
				}
				else if(popupType == EPopupButtonType.MISSION_CANCEL)
				{
					_button1string.ChangeStringID(_missionString);
					_button2string.ChangeStringID(_cancelString);
				}
				else if(popupType == EPopupButtonType.SHOP_NO)
				{
					_button1string.ChangeStringID(_shopString);
					_button2string.ChangeStringID(_noString);
				}
				else if(popupType == EPopupButtonType.INVENTORY_NO)
				{
					_button1string.ChangeStringID(_inventoryString);
					_button2string.ChangeStringID(_noString);
				}
				
				_button1.SetActive(true);
				_button2.SetActive(true);
				_button3.SetActive(false);
				break;
		}

		// Stored after the switch and replaced on every call, so an omitted callback clears the
		// earlier one.
		_button1Event = button1CB;
		_button2Event = button2CB;
		_button3Event = button3CB;

		// Hidden on each call; only the cost overload turns it back on.
		_costInfo.SetActive(false);
	}


	public void OnButton1Click()
	{
		// Hiding first runs the base OnDisable before the callback. If the callback reopens the
		// dialogue through ShowDialogue, the object is active again and the new callbacks it
		// stored are kept; otherwise all three are cleared. Example: a retry callback that shows a
		// second message survives this check.
		gameObject.SetActive(false);
		if(_button1Event != null)
			_button1Event();

		if(!gameObject.activeSelf)
		{
			_button1Event = null;
			_button2Event = null;
			_button3Event = null;
		}
	}

	public void OnButton2Click()
	{
		// Same order as OnButton1Click: hide, run the second callback, and clear only if still
		// hidden.
		gameObject.SetActive(false);
		if(_button2Event != null)
			_button2Event();

		if(!gameObject.activeSelf)
		{
			_button1Event = null;
			_button2Event = null;
			_button3Event = null;
		}
	}

	public void OnButton3Click()
	{
		// Same order for the third button.
		gameObject.SetActive(false);
		if(_button3Event != null)
			_button3Event();

		if(!gameObject.activeSelf)
		{
			_button1Event = null;
			_button2Event = null;
			_button3Event = null;
		}
	}
}
