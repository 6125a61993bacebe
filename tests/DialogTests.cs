/*
 * Builds a TopmostUI and its PopUpDialogue by hand, setting private fields through Set, and drives
 * them with calls, clicks, Escape frames and frame steps. Open popups are listed in
 * PlayInfomation.popupUIList, and the back key acts on the one opened last. Popups of one
 * background share it: it shows with the first, sits one depth below the lowest widget of the
 * topmost open popup, and hides with the last.
 */
using UnityEngine;
using Xunit;
using Effect = PopupUIBase.EPopupEventType;

public class DialogTests : SceneTest {
	TopmostUI _top;
	PopUpDialogue _dialog;
	UISprite _bg;
	GameObject[] _buttons = new GameObject[3];
	GameObject _costInfo;
	UILabel _content;
	/// <summary>
	/// Callbacks append their tag here, so the string shows which ran and in what order.
	/// </summary>
	string _log = "";

	EventDelegate.Callback Log(string s) { return () => _log += s; }

	static UISprite Background() {
		UISprite bg = Make<UISprite>("BG");
		bg.gameObject.SetActive(false);
		return bg;
	}

	// A hidden popup over the background, holding widgets of the given depths.
	static PopUpDialogue Popup(UISprite bg, Effect effect, params int[] depths) {
		PopUpDialogue popup = MakeInactive<PopUpDialogue>();
		Set(popup, "_backGround", bg);
		Set(popup, "_popupEventType", effect);
		// Each depth becomes a child sprite for the shared background to sit under.
		foreach(int d in depths) { Set(Make<UISprite>("W", popup.transform), "mDepth", d); }
		return popup;
	}

	static T Widget<T>(string name, Transform parent, int depth) where T : UIWidget {
		T w = Make<T>(name, parent);
		Set(w, "mDepth", depth);
		return w;
	}

	// The top UI with its notice dialog: title, body, cost panel and three localized buttons (widget depths 3 to 8).
	void MakeTopUI() {
		_bg = Background();
		_dialog = Popup(_bg, Effect.NONE);
		Transform t = _dialog.transform;
		Set(_dialog, "_title", Widget<UILabel>("Title", t, 5));
		_content = Widget<UILabel>("Content", t, 3);
		Set(_dialog, "_content", _content);
		CostUI cost = Make<CostUI>("Cost", t);
		_costInfo = cost.gameObject;
		Set(cost, "_icon", Widget<UISprite>("Icon", _costInfo.transform, 6));
		Set(cost, "_amount", Widget<UILabel>("Amount", _costInfo.transform, 6));
		Set(_dialog, "_costUI", cost);
		Set(_dialog, "_costInfo", _costInfo);
		for(int i = 0; i < 3; i++) {
			_buttons[i] = Widget<UILabel>("Button", t, 8).gameObject;
			Set(_dialog, "_button" + (i + 1), _buttons[i]);
			// Each button gets a localization component; the labels then read back as localized
			// words such as Yes and No.
			Set(_dialog, i < 2 ? "_button" + (i + 1) + "string" : "_button3String", _buttons[i].AddComponent<DRARINORLocalization>());
		}
		// Fields are set while the top UI is inactive and it is activated afterwards, so its
		// activation already finds the dialog.
		_top = MakeInactive<TopmostUI>();
		Set(_top, "_popUpDialogue", _dialog);
		_top.gameObject.SetActive(true);
	}

	/// <summary>
	/// A hidden button reads as null, so layouts compare as arrays of three labels.
	/// </summary>
	string Label(int i) { return _buttons[i].activeSelf ? _buttons[i].GetComponent<UILabel>().text : null; }

	/// <summary>
	/// The key is pressed and handled within one 0.1 s frame.
	/// </summary>
	static void BackKey() {
		Host.SetKeyDown(KeyCode.Escape);
		Host.Frame(0.1f);
	}

	[Fact]
	public void NoticeDialogue_ShowsTextAndButtons_BackKeyPressesNo() {
		MakeTopUI();
		_top.ShowNoticeDialogue(EPopupButtonType.YES_NO, "546", Log("yes"), Log("no"));
		Assert.True(_dialog.gameObject.activeSelf);
		// Text id 546 resolves to its English string, wrapped in a colour tag.
		Assert.Equal("[572a01]Save the changes before changing the guardian?[-]", _content.text);
		Assert.Equal(new[] { "Yes", "No", null }, new[] { Label(0), Label(1), Label(2) });
		Assert.True(_bg.gameObject.activeSelf);
		Assert.Equal(new PopupUIBase[] { _dialog }, PlayInfomation.Instance.popupUIList);
		Frames(2);
		Assert.True(_dialog.poppingFinished);

		// For YES_NO the back key presses No: its callback runs, and the dialog, the background
		// and the list entry all go away.
		BackKey();
		Assert.Equal("no", _log);
		Assert.False(_dialog.gameObject.activeSelf);
		Assert.False(_bg.gameObject.activeSelf);
		Assert.Empty(PlayInfomation.Instance.popupUIList);

		// A plain notice is an OK dialog.
		_top.ShowNoticeDialogue("260");
		Assert.Equal(new[] { "OK", null, null }, new[] { Label(0), Label(1), Label(2) });
	}

	[Theory]
	[InlineData(EPopupButtonType.NO_BUTTON, null, null, null)]
	[InlineData(EPopupButtonType.END, "End Game", null, null)]
	[InlineData(EPopupButtonType.SHOP_NO, "Go to Shop", "No", null)]
	[InlineData(EPopupButtonType.RETRY_END, "Retry", "End Game", null)]
	[InlineData(EPopupButtonType.BUY_CANCEL_ADVIEW, "Buy", "Cancel", "Watch Ad")]
	[InlineData(EPopupButtonType.YES_NO_CANCEL, "Yes", "No", "Cancel")]
	public void Layout_ShowsButtonsWithTheirLabels(EPopupButtonType type, string l1, string l2, string l3) {
		MakeTopUI();
		_top.ShowNoticeDialogue(type, "546");
		// The number of visible buttons follows the type; NO_BUTTON hides all three.
		Assert.Equal(new[] { l1, l2, l3 }, new[] { Label(0), Label(1), Label(2) });
	}

	[Fact]
	public void CostDialogue_ShowsPriceUntilAPlainShow() {
		MakeTopUI();
		_dialog.ShowDialogue(EPopupButtonType.BUY_CANCEL, "T", "Buy?", "x", "J12500");
		Assert.True(_costInfo.activeSelf);
		// J12500 gives a jewel icon and the amount shown with a thousands separator.
		Assert.Equal("Shop_Jewel_04", _costInfo.GetComponentInChildren<UISprite>().spriteName);
		Assert.Equal("x12,500", _costInfo.GetComponentInChildren<UILabel>().text);

		_dialog.ShowDialogue(EPopupButtonType.OK, "T", "");
		// A later show without a price hides the panel, and its empty content leaves the previous
		// text in place.
		Assert.False(_costInfo.activeSelf);
		Assert.Equal("[572a01]Buy?[-]", _content.text);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void Button_ClosesAndCallsOnlyItsCallback(int button) {
		MakeTopUI();
		_dialog.ShowDialogue(EPopupButtonType.YES_NO_CANCEL, "T", "C", Log("1"), Log("2"), Log("3"));
		if(button == 1) { _dialog.OnButton1Click(); }
		if(button == 2) { _dialog.OnButton2Click(); }
		if(button == 3) { _dialog.OnButton3Click(); }
		// Only the clicked button's callback runs, and any of the three closes the dialog.
		Assert.Equal(button.ToString(), _log);
		Assert.False(_dialog.gameObject.activeSelf);
	}

	[Fact]
	public void Callback_ReopeningTheDialog_KeepsItsNewCallbacks() {
		MakeTopUI();
		_top.ShowNoticeDialogue(EPopupButtonType.YES_NO, "546", () => {
			_log += "yes ";
			_top.ShowNoticeDialogue(EPopupButtonType.OK, "547", Log("ok"));
		});
		// The Yes callback reopens the dialog as an OK notice; the close after the click does not
		// undo it, so it stays open, listed once, with the new callback.
		_dialog.OnButton1Click();
		Assert.True(_dialog.gameObject.activeSelf);
		Assert.Equal(new[] { "OK", null, null }, new[] { Label(0), Label(1), Label(2) });
		Assert.Equal(new PopupUIBase[] { _dialog }, PlayInfomation.Instance.popupUIList);

		_dialog.OnButton1Click();
		Assert.Equal("yes ok", _log);
		Assert.False(_dialog.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(EPopupButtonType.OK, true, "", true)]
	[InlineData(EPopupButtonType.OK, false, "", false)]
	[InlineData(EPopupButtonType.NO_BUTTON, false, "", true)]
	[InlineData(EPopupButtonType.END, true, "1", false)]
	[InlineData(EPopupButtonType.YES_NO_CANCEL, true, "3", false)]
	[InlineData(EPopupButtonType.RETRY_END, true, "", true)]
	public void BackKey_ActsAsTheDismissingButton(EPopupButtonType type, bool callbacks, string pressed, bool open) {
		MakeTopUI();
		if(callbacks) { _dialog.ShowDialogue(type, "T", "C", Log("1"), Log("2"), Log("3")); }
		else { _dialog.ShowDialogue(type, "T", "C"); }
		BackKey();
		// Per the rows, END presses its only button and YES_NO_CANCEL its third, each closing; a
		// bare OK closes with nothing pressed; OK with a callback, RETRY_END and NO_BUTTON ignore
		// the key.
		Assert.Equal(pressed, _log);
		Assert.Equal(open, _dialog.gameObject.activeSelf);
	}

	[Fact]
	public void SharedBackground_SitsBelowLowestWidget_HidesWithTheLastPopup() {
		MakeTopUI();
		Set(_bg, "mDepth", 20);
		PopUpDialogue second = Popup(_bg, Effect.NONE, 12, 10);
		_top.ShowNoticeDialogue("260");
		// The dialog's widgets go down to depth 3, so the background goes to 2; opening the second
		// popup, whose lowest widget is 10, moves it to 9.
		Assert.Equal(2, _bg.depth);
		second.gameObject.SetActive(true);
		Assert.Equal(9, _bg.depth);

		BackKey();
		Assert.False(second.gameObject.activeSelf);
		Assert.True(_dialog.gameObject.activeSelf);
		Assert.True(_bg.gameObject.activeSelf);
		// Closing the second popup puts the background back under the dialog at 2; closing the
		// last hides it and restores its own depth, 20.
		Assert.Equal(2, _bg.depth);

		BackKey();
		Assert.False(_dialog.gameObject.activeSelf);
		Assert.False(_bg.gameObject.activeSelf);
		Assert.Equal(20, _bg.depth);
	}

	[Fact]
	public void TwoBackgrounds_ClosingOneKeepsTheOtherWhileItsPopupsAreOpen() {
		UISprite bgX = Background(), bgY = Background();
		PopUpDialogue b = Popup(bgY, Effect.NONE, 1), c = Popup(bgY, Effect.NONE, 1), a = Popup(bgX, Effect.NONE, 1);
		b.gameObject.SetActive(true);
		c.gameObject.SetActive(true);
		a.gameObject.SetActive(true);
		// Escape first closes a, opened last, hiding bgX; next c, with bgY kept for b; then b,
		// which hides bgY.
		BackKey();
		Assert.False(bgX.gameObject.activeSelf);
		BackKey();
		Assert.True(b.gameObject.activeSelf);
		Assert.True(bgY.gameObject.activeSelf);
		BackKey();
		Assert.False(bgY.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(Effect.POPPING, 0f, 0f, 0.7f)]
	[InlineData(Effect.MOVE_UP, 0f, 200f, 1f)]
	[InlineData(Effect.MOVE_DOWN, 0f, -200f, 1f)]
	[InlineData(Effect.MOVE_LEFT, -200f, 0f, 1f)]
	[InlineData(Effect.MOVE_RIGHT, 200f, 0f, 1f)]
	public void EntryEffect_EndsAtRest_ThenLaysOutScrollGrids(Effect effect, float x, float y, float scale) {
		PopUpDialogue popup = Popup(null, effect);
		UIGrid grid = Make<UIGrid>("Grid", Make<UIScrollView>("Scroll", popup.transform).transform);
		Transform cell = new GameObject("Cell2").transform;
		new GameObject("Cell1").transform.parent = grid.transform;
		cell.parent = grid.transform;
		popup.gameObject.SetActive(true);
		// Each effect starts away from rest: POPPING at scale 0.7, the moves 200 units off along
		// their direction.
		Assert.Equal(new Vector3(x, y, 0f), popup.transform.localPosition);
		Assert.Equal(scale, popup.transform.localScale.x, 3);
		Assert.False(popup.poppingFinished);

		Frames(1, 0.05f);
		Assert.False(popup.poppingFinished);
		// After seven 0.05 s frames the effect is over and the popup rests at the origin with unit
		// scale.
		Frames(6, 0.05f);
		Assert.True(popup.poppingFinished);
		Assert.Equal(Vector3.zero, popup.transform.localPosition);
		Assert.Equal(Vector3.one, popup.transform.localScale);
		// The grid is laid out by then: Cell2, its second child, sits one cell along, at x = 200.
		Assert.Equal(200f, cell.localPosition.x);
	}
}
