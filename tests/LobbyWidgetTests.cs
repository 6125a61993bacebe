/*
 * Covers three lobby widgets. A slide switch is built with a base sprite, a knob tweening between
 * x -30 and 30, a localized state label and on/off sounds. Tests drive it through InitSwitch,
 * clicks and UpdateSwitch and read it back as one "sprite knobX label" string. A monster skill
 * gauge is checked for fill, count text, clamping and a single flash of its back sprite when
 * raised. A shop page set is checked for which objects Init and ActivePage switch on and for
 * resetting its list's scroll view.
 */
using UnityEngine;
using Xunit;

public class LobbyWidgetTests : SceneTest {
	/// <summary>
	/// Yields two rows; the shop test selects the row at index 1.
	/// </summary>
	class TwoRowList : ListItemManager {
		public override int CreateItemList() { return 2; }
	}

	/// <summary>
	/// Kept as a field so load counts and playback can be checked against the same clip instance.
	/// </summary>
	AudioClip _onSound = AudioClip.Create("on", 100, 1, 100, false);

	SlideSwitchButton Switch(string offStringID) {
		var sw = Make<SlideSwitchButton>();
		var t = sw.transform;
		Set(sw, "_switchBase", Make<UISprite>("Base", t));
		var knob = Make<TweenPosition>("Knob", t);
		knob.from = new Vector3(-30f, 0f, 0f);
		knob.to = new Vector3(30f, 0f, 0f);
		Set(sw, "_switchPoint", knob);
		Set(sw, "_stateString", Make<UILabel>("State", t).gameObject.AddComponent<DRARINORLocalization>());
		Set(sw, "_onSound", _onSound);
		Set(sw, "_offSound", AudioClip.Create("off", 100, 1, 100, false));
		Set(sw, "_onStringID", "Btn_Text115");
		Set(sw, "_offStringID", offStringID);
		return sw;
	}

	/// <summary>
	/// The label part reads "-" when the state label object is inactive, which is how a hidden
	/// label shows up.
	/// </summary>
	static string State(SlideSwitchButton sw) {
		Transform t = sw.transform;
		return t.Find("Base").GetComponent<UISprite>().spriteName + " " + t.Find("Knob").localPosition.x
			+ " " + (t.Find("State").gameObject.activeSelf ? t.Find("State").GetComponent<UILabel>().text : "-");
	}

	[Fact]
	public void SlideSwitch_InitClickAndUpdate_MoveKnobAndCallBack() {
		var sw = Switch("Btn_Text116");
		int on = 0, off = 0;
		sw.InitSwitch(false, () => on++, () => off++);
		// After two frames a switch initialised off shows the hide sprite, the knob at -30 and
		// "No".
		Frames(2);
		Assert.Equal("Scroll_Bar_Hide -30 No", State(sw));
		// The on sound is counted as loaded once while the switch exists; destroying it at the end
		// brings the count to 0.
		Assert.Equal(1, AudioManager.Instance.SoundLoadCount(_onSound));

		sw.OnSwitchClick();
		Assert.True(System.Array.Exists(AudioManager.Instance.GetComponentsInChildren<AudioSource>(true), s => s.clip == _onSound && s.isPlaying));
		Frames(12);
		Assert.Equal("Scroll_Bar 30 Yes", State(sw));
		// After InitSwitch(false), the click and UpdateSwitch(true), each callback has run once.
		sw.UpdateSwitch(true);
		Assert.Equal(new[] { 1, 1 }, new[] { on, off });

		// Switching back to off raises the off count to 2, and the knob returns to -30.
		sw.UpdateSwitch(false);
		Frames(12);
		Assert.Equal("Scroll_Bar_Hide -30 No", State(sw));
		Assert.Equal(new[] { 1, 2 }, new[] { on, off });

		Object.Destroy(sw.gameObject);
		Frames(1);
		Assert.Equal(0, AudioManager.Instance.SoundLoadCount(_onSound));
	}

	[Fact]
	public void SlideSwitch_EmptyStringID_HidesStateLabel() {
		// An empty off string id hides the state label while off; the on state still shows "Yes".
		var sw = Switch("");
		sw.InitSwitch(false, null, null);
		Assert.Equal("Scroll_Bar_Hide -30 -", State(sw));
		sw.OnSwitchClick();
		Frames(12);
		Assert.Equal("Scroll_Bar 30 Yes", State(sw));
	}

	/// <summary>
	/// Made inactive; InitGauge is what activates it.
	/// </summary>
	static MonsterSkillGauge Gauge() {
		var g = MakeInactive<MonsterSkillGauge>();
		Set(g, "_stageGauge", Make<UISprite>("Gauge", g.transform));
		Set(g, "_stageGaugeBack", Make<UISprite>("Back", g.transform));
		Set(g, "_stageCount", Make<UILabel>("Count", g.transform));
		return g;
	}

	static string Shown(MonsterSkillGauge g) {
		return g.transform.Find("Count").GetComponent<UILabel>().text + " " + g.transform.Find("Gauge").GetComponent<UISprite>().fillAmount;
	}

	[Fact]
	public void Gauge_RaisingFlashesBackOnce_LoweringDoesNot() {
		var g = Gauge();
		UISprite back = g.transform.Find("Back").GetComponent<UISprite>();
		// A total of 10, a value of 0 and an empty format give "0 / 10" with fill 0.
		g.InitGauge(10, 0, "", false, null);
		Assert.True(g.gameObject.activeSelf);
		Assert.Equal("0 / 10 0", Shown(g));

		Frames(1);
		// Raising 0 to 4 gives fill 0.4 at once. Over the next eight frames the back sprite's
		// alpha peaks at 1 and falls back to 0.
		g.current = 4;
		Assert.Equal("4 / 10 0.4", Shown(g));
		float peak = 0f;
		for(int i = 0; i < 8; i++) {
			Frames(1);
			peak = Mathf.Max(peak, back.alpha);
		}
		Assert.Equal(1f, peak);
		Assert.Equal(0f, back.alpha);

		// Lowering the value to 2 updates fill and text but leaves the back sprite's alpha at 0.
		g.current = 2;
		Frames(2);
		Assert.Equal(0f, back.alpha);
		Assert.Equal("2 / 10 0.2", Shown(g));
		g.Hide();
		Assert.False(g.gameObject.activeSelf);
	}

	// The format is the string-table text of the id, else the id itself, else a built-in default.
	[Theory]
	[InlineData(2000, 2500, "", false, "2,000 / 2,000 1")]
	[InlineData(10, -3, "", true, "0 0")]
	[InlineData(0, 5, "{0}/{1}", false, "1/1 1")]
	[InlineData(5, 3, "267", true, "3 hours left 0.6")]
	public void Gauge_ClampsValueAndFormatsCount(int total, int value, string format, bool onlyCurrent, string shown) {
		// Rows: 2500 is clamped to a total of 2000 with thousands separators, and -3 to 0 with
		// only the current value shown. A zero total shows "1/1" with full fill. Id "267" is
		// looked up as the format, and 3 of 5 gives fill 0.6.
		var g = Gauge();
		g.InitGauge(total, 1, format, onlyCurrent, null);
		g.current = value;
		Assert.Equal(shown, Shown(g));
	}

	[Fact]
	public void ShopPage_InitAndActivePage_ShowPageAndResetList() {
		var list = MakeInactive<TwoRowList>("List");
		var view = Make<UIScrollView>("View", list.transform);
		Set(list, "_scrollView", view);
		Set(list, "_grid", Make<UIGrid>("Grid", view.transform));
		Set(list, "_itemPrefab", MakePrefab<ListItemBase>("Item"));
		list.gameObject.SetActive(true);
		// Init hides the page, the on tab and the list, leaving only the off tab active.
		var page = new ShopPageSet { shopPages = new GameObject("Page"), tapButtonOff = new GameObject("Off"), tapButtonOn = new GameObject("On"), shopListManager = list };
		ListItemBase picked = null;
		page.Init(x => picked = x);
		Assert.Equal("False True False False", page.shopPages.activeSelf + " " + page.tapButtonOff.activeSelf + " " + page.tapButtonOn.activeSelf + " " + list.gameObject.activeSelf);
		ListItemBase row = list.GetComponentsInChildren<ListItemBase>(true)[1];
		// Selecting a row reaches the callback given to Init.
		row.OnItemSelected(row);
		Assert.Same(row, picked);

		// The view is offset to y 300 so that the reset to zero by ActivePage(true) can be seen.
		view.transform.localPosition = new Vector3(0f, 300f, 0f);
		page.ActivePage(true);
		Assert.Equal("True True True True", page.shopPages.activeSelf + " " + page.tapButtonOff.activeSelf + " " + page.tapButtonOn.activeSelf + " " + list.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, view.transform.localPosition);
		page.ActivePage(false);
		Assert.Equal("False True False False", page.shopPages.activeSelf + " " + page.tapButtonOff.activeSelf + " " + page.tapButtonOn.activeSelf + " " + list.gameObject.activeSelf);
	}
}
