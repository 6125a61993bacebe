/*
 * Builds a guardian battle setting scene by wiring inactive components through their private
 * fields, routes the request URL to an in-memory server that can be switched off, and then drives
 * the guardian panel, its four skill selectors and the popup dialog as a player would. Widgets
 * made through W are kept in a map by key, so tests read labels and sprites back by that key. Most
 * save and purchase checks run in three steps: the panel opens a dialog, a button click answers
 * it, and after a few frames both the server's record and the guardian's live data are checked.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;
using GI = TypeDef.GuardianInfo;
using SI = TypeDef.GuardianInfo.SkillInfo;

/// <summary>
/// Guardian battle setup and melody ball preview: the setting screen, its confirm
/// dialogs and the game-server stand-in.
/// </summary>
public class GuardianBattleTests : SceneTest {
	/// <summary>
	/// Every widget made through W is stored here under its key so Text, Sprite and Shown can find
	/// it; a key used twice in one test replaces the earlier widget, and the helpers then read the
	/// newer one.
	/// </summary>
	readonly Dictionary<string, Component> _w = new Dictionary<string, Component>();
	readonly Server _server = new Server();
	readonly GuardianBattleManager _gbm;
	readonly GBattleSettingUI _setting;
	readonly GBattleGuardianSettingUI _panel;
	/// <summary>
	/// One selector per skill slot, matching the four entries of the guardian's skillInfos array.
	/// </summary>
	readonly GBattleSettingSkillSelector[] _sel = new GBattleSettingSkillSelector[4];
	readonly PopUpDialogue _dialog;
	readonly GI _golem;
	/// <summary>
	/// While true the route answers null instead of asking _server, so a save fails; the route
	/// reads this flag on every request, so flipping it mid-test affects the next request.
	/// </summary>
	bool _down;

	public GuardianBattleTests() {
		Host.Route(URL.requestURL, (path, fields) => _down ? null : _server.Handle(path, fields));
		// A 50 jewel balance; after one slot purchase BuyingASkillSlotOpensTheNextSlot expects 20,
		// and 29 jewels is refused.
		_server.balance["J"] = 50;

		// Components that need fields are made inactive, wired, and only then activated, so their
		// fields are in place before the object becomes active.
		TopmostUI top = MakeInactive<TopmostUI>();
		_dialog = MakeInactive<PopUpDialogue>(null, top.transform);
		// The dialog's content label is stored under "dialog", which is how tests read each prompt
		// and notice.
		SetAll(_dialog, "_title", L("title"), "_content", L("dialog"), "_costInfo", new GameObject(), "_button1", new GameObject(),
			"_button2", new GameObject(), "_button3", new GameObject(), "_button1string", Make<DRARINORLocalization>(),
			"_button2string", Make<DRARINORLocalization>(), "_button3String", Make<DRARINORLocalization>());
		Set(top, "_popUpDialogue", _dialog);
		top.gameObject.SetActive(true);

		_setting = Make<GBattleSettingUI>();
		GameUIScript gui = MakeInactive<GameUIScript>();
		Set(gui, "_gBattleSettingUI", _setting);
		gui.gameObject.SetActive(true);
		GBattleCommonUIRoot common = Make<GBattleCommonUIRoot>();
		SetAll(common, "_guardianInventory", MakeInactive<GuardianInventoryUI>(), "_melodyBallInventory", MakeInactive<MelodyBallInventoryUI>());
		GBattleDropObjectSettingUI drop = Make<GBattleDropObjectSettingUI>();
		SetAll(drop, "_dropObjectImage", W<UISprite>("dropImage"), "_dropObjectName", L("dropName"));
		// The setting UI's shared parts; the "total" label shows the defence point sum and "jewel"
		// is checked after a purchase.
		SetAll(_setting, "_commonUIRoot", common, "_dropObjectSetting", drop, "_melodyBallMon", Make<SkeletonAnimation>(),
			"_playMark", new GameObject(), "_previewGuardian", new GameObject(), "_totalDefencePoint", L("total"),
			"_gold", L("gold"), "_cash", L("cash"), "_jewel", L("jewel"));

		_panel = MakeInactive<GBattleGuardianSettingUI>();
		UILabel[] names = new UILabel[4];
		ToolTipEvent[] tips = new ToolTipEvent[4];
		// Each slot gets a name label, a tooltip whose labels are keyed "tipNtitle" and
		// "tipNtext", and a selector under the panel offering TIME with 10 or 20 and HP with 50 or
		// 30.
		for (int i = 0; i < 4; i++) {
			names[i] = L("skill" + i);
			tips[i] = Tip("tip" + i);
			_sel[i] = Make<GBattleSettingSkillSelector>(null, _panel.transform);
			Set(_sel[i], "_conditionChoices", new[] { Choice("TIME", "10", "20"), Choice("HP", "50", "30") });
		}
		SetAll(_panel, "_guardianName", L("name").gameObject.AddComponent<DRARINORLocalization>(), "_expGauge", W<UISprite>("gauge"),
			"_expText", L("exp"), "_attackValue", L("atk"), "_hpValue", L("hp"), "_dexValue", L("dex"), "_dpValue", L("dp"),
			"_skillName", names, "_skillDecTooltip", tips, "_skillSelector", _sel);
		Set(_setting, "_guardianSetting", _panel);
		GameObject golemPrefab = new GameObject("Golem");
		Host.AddAsset("Guardian/Guardian_Golem", golemPrefab);
		golemPrefab.AddComponent<GuardianMonster>();

		// The manager is a shared singleton, so each test sets the fields it relies on: a 200
		// point budget, a stage needing 20 and a melody ball needing 10.
		_gbm = GuardianBattleManager.Instance;
		_gbm.totalDefencePoint = 200;
		_gbm.selectedGBattleStage = new TableDataDef.GuardianBattleStageData { nameID = "20102", needDefencePoint = 20 };
		_gbm.selectedMelodyBall = Ball("M1", "Song1");
		// Slots 0 and 2 hold skills that use the drop object and slots 1 and 3 are empty; with no
		// extra slot bought, slot 2 is not usable.
		_golem = new GI { itemUID = "U1", itemData = DataManager.Instance.guardianLiteralTable["G001"], level = 2, exp = 50,
			takeSkills = new[] { "GS001", "GS002", "GS003" }, dropObject = Drop("DO001"),
			skillInfos = new[] { Skill("GS001", "HP", "50", true), null, Skill("GS003", "TIME", "10", true), null } };
		_gbm.guardianInven.Add(_golem);
		_gbm.selectedGuardianUID = "U1";
	}

	/// <summary>
	/// Tests that change guardian data do it before Open, because Init is what reads that data into
	/// the panel.
	/// </summary>
	void Open() {
		_panel.gameObject.SetActive(true);
		_panel.Init();
	}

	[Fact]
	public void SaveSendsTheEditToTheServerAndCommitsItOnItsAnswer() {
		Open();
		// The total label's 155 is the panel's 125 plus the stage's 20 and the ball's 10; swapping
		// slot 0 to GS003 raises it to 165.
		Assert.Equal(125, _panel.UsedDefencePoint);
		Assert.Equal("155 / 200", Text("total"));
		_sel[0].ChangeSkill("GS003", "HP", "50", true);
		Assert.Equal("165 / 200", Text("total"));
		_panel.SaveCurrentGuardian();
		Assert.Equal("[572a01]Save the changes?[-]", Text("dialog"));
		// Right after confirming, the live skill is still GS001 while isChanged is true: the edit
		// sits in a temporary save until the server answers.
		_dialog.OnButton1Click();
		Assert.Equal("GS001", _golem.skillInfos[0].skillID);
		Assert.True(_golem.isChanged);
		// Two frames let the request go out and its answer be applied; only then do the server
		// record and the live skillInfos both show GS003.
		Frames(2);
		Assert.Equal("U1", _server.guardianUID);
		Assert.Contains("\"skillID\":\"GS003\"", _server.guardianSettings);
		Assert.Equal("GS003", _golem.skillInfos[0].skillID);
		Assert.False(_golem.isChanged);

		// The next edit is again kept apart from the live setup until the server takes it.
		_sel[0].ChangeSkill("GS002", "HP", "50", true);
		_panel.SaveCurrentGuardian();
		_dialog.OnButton1Click();
		Assert.Equal("GS003", _golem.skillInfos[0].skillID);
		Frames(2);
		Assert.Contains("\"skillID\":\"GS002\"", _server.guardianSettings);
		Assert.Equal("GS002", _golem.skillInfos[0].skillID);
	}

	[Fact]
	public void SavingAnotherGuardianMakesItTheDefender() {
		GameObject drakePrefab = new GameObject("Drake");
		Host.AddAsset("Guardian/Guardian_Drake", drakePrefab);
		drakePrefab.AddComponent<GuardianMonster>();
		GI drake = new GI { itemUID = "U2", itemData = DataManager.Instance.guardianLiteralTable["G002"], level = 1,
			takeSkills = new[] { "GS004" }, skillInfos = new SI[4] };
		_gbm.guardianInven.Add(drake);
		Open();
		_panel.SelectGuardian(drake);
		_panel.SaveCurrentGuardian();
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Equal("U2", _server.guardianUID);
		_panel.Init();
		Assert.Same(drake, _panel.currentGuardian);
		bool exit = false;
		// Nothing has changed since the save, so SaveAndExit calls its callback at once without
		// waiting for a dialog answer.
		_panel.SaveAndExit(() => exit = true);
		Assert.True(exit);
	}

	[Fact]
	public void SaveOverTheDefenceBudgetIsRefused() {
		// With a budget of 160 the 165 needed after the edit is too much: the dialog only reports
		// it, no request is made and the live skill stays GS001.
		_gbm.totalDefencePoint = 160;
		Open();
		_sel[0].ChangeSkill("GS003", "HP", "50", true);
		_panel.SaveCurrentGuardian();
		Assert.Equal("[572a01]Not enough defence points.[-]", Text("dialog"));
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Null(_server.guardianUID);
		Assert.Equal("GS001", _golem.skillInfos[0].skillID);
	}

	[Fact]
	public void FailedSaveOffersARetry() {
		// The route answers null, so the save fails and the dialog offers a retry; button 1 on
		// that dialog sends the same edit again once the server is back.
		_down = true;
		Open();
		_sel[0].ChangeSkill("GS002", "HP", "50", true);
		_panel.SaveCurrentGuardian();
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Equal("[572a01]Saving failed. Try again?[-]", Text("dialog"));
		Assert.Equal("GS001", _golem.skillInfos[0].skillID);
		_down = false;
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Contains("\"skillID\":\"GS002\"", _server.guardianSettings);
		Assert.Equal("GS002", _golem.skillInfos[0].skillID);
	}

	/// <summary>
	/// Button 1 saves and exits; button 2 exits without saving and resets the selector to the saved
	/// GS001; button 3 stays without saving or exiting, keeping the unsaved GS002 in the selector.
	/// </summary>
	[Theory]
	[InlineData(1, "GS002", "GS002", true)]
	[InlineData(2, "GS001", "GS001", true)]
	[InlineData(3, "GS001", "GS002", false)]
	public void SaveAndExitFollowsTheAnswer(int button, string saved, string shown, bool exited) {
		Open();
		_sel[0].ChangeSkill("GS002", "HP", "50", true);
		bool exit = false;
		_panel.SaveAndExit(() => exit = true);
		if (1 == button) _dialog.OnButton1Click(); else if (2 == button) _dialog.OnButton2Click(); else _dialog.OnButton3Click();
		Frames(2);
		Assert.Equal(saved, _golem.skillInfos[0].skillID);
		Assert.Equal(shown, _sel[0].skillInfo.skillID);
		Assert.Equal(exited, exit);
	}

	// Once the shown guardian's selection is cancelled there is no guardian to save: exit and save leave at once.
	[Fact]
	public void NoGuardianShownExitsWithoutAsking() {
		Open();
		_gbm.selectedGuardianUID = null;
		_panel.CheckSelectCanceled("U1");
		bool exit = false;
		_panel.SaveCurrentGuardian();
		_panel.SaveAndExit(() => exit = true);
		Assert.True(exit);
		// The dialog was never opened, by either the save or the exit.
		Assert.False(_dialog.gameObject.activeSelf);
	}

	/// <summary>
	/// Level 2 with 50 exp shows a quarter-filled gauge and "25.0%", while level 10 shows "Max"
	/// with a full gauge; attack, HP and DP come from the guardian data at each level.
	/// </summary>
	[Theory]
	[InlineData(2, 50, 0.25f, "25.0%", "55", "1,100", "110")]
	[InlineData(10, 0, 1f, "Max", "117", "2,357", "235")]
	public void PanelShowsTheGuardian(int level, int exp, float fill, string expText, string atk, string hp, string dp) {
		_golem.level = level;
		_golem.exp = exp;
		// With GS999 placed between two skills, only two skill names are shown and the labels of
		// slots 2 and 3 are hidden.
		_golem.takeSkills = new[] { "GS001", "GS999", "GS003" };
		Open();
		Assert.Equal("★3 Stone Golem", Text("name"));
		Assert.Equal(fill, ((UISprite)_w["gauge"]).fillAmount, 4);
		Assert.Equal(new[] { expText, atk, hp, dp }, new[] { Text("exp"), Text("atk"), Text("hp"), Text("dp") });
		Assert.Equal(new[] { "Rock Throw", "Flame Breath" }, new[] { Text("skill0"), Text("skill1") });
		Assert.Equal(new[] { true, true, false, false }, Enumerable.Range(0, 4).Select(i => _w["skill" + i].gameObject.activeSelf));
		Assert.Equal("Burns the player with fire.", Text("tip1text"));
		Assert.Equal("Spike Trap", Text("dropName"));
	}

	[Fact]
	public void SkillAutoSettingFillsTheUsableSlots() {
		// One extra slot makes three slots usable; the owned DO002 drop object is the one auto
		// setting picks.
		_gbm.extGuardianSkillSlot = 1;
		_gbm.ownDropObjectIDList.Add("DO002");
		Open();
		_panel.SkillAutoSetting();
		Assert.Equal("Smoke Bomb", Text("dropName"));
		// The three usable slots get GS001, GS002 and GS003 with conditions taken in turn from the
		// choices, and the fourth stays empty, so its ID and conditions join to two spaces.
		Assert.Equal(new[] { "GS001 TIME 10", "GS002 TIME 20", "GS003 HP 50", "  " },
			_sel.Select(s => s.skillInfo.skillID + " " + s.skillInfo.condition1 + " " + s.skillInfo.condition2));
		Assert.Equal("185 / 200", Text("total"));
	}

	[Fact]
	public void Condition2IsExclusiveExceptUnderHP() {
		// Slot 2 holds TIME 10. With slot 1 on TIME 20, slot 1 can only offer 20 and slot 2 only
		// 10; moving slot 1 to HP frees 20 for slot 2, while HP values stay offered to every slot
		// even though slot 0 also uses HP 50.
		_gbm.extGuardianSkillSlot = 1;
		Open();
		_sel[1].ChangeSkill("GS002", "TIME", "20", false);
		Assert.Equal(new[] { "20" }, _sel[1].condition2Choices);
		Assert.Equal(new[] { "10" }, _sel[2].condition2Choices);
		_sel[1].ChangeSkill("GS002", "HP", "50", false);
		Assert.Equal(new[] { "50", "30" }, _sel[1].condition2Choices);
		Assert.Equal(new[] { "50", "30" }, _sel[0].condition2Choices);
		Assert.Equal(new[] { "10", "20" }, _sel[2].condition2Choices);
	}

	[Fact]
	public void BuyingASkillSlotOpensTheNextSlot() {
		Open();
		Assert.False(_sel[2].isUsable);
		// Buying costs 30 jewels here (50 to 20), raises the extra slot count to 1, updates the
		// jewel label and makes slot 2 usable with the GS003 skill it already held.
		_panel.PurchaseGuardianSkillSlot();
		Assert.Equal("[572a01]Buy one more skill slot?[-]", Text("dialog"));
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Equal("[572a01]The purchase is complete.[-]", Text("dialog"));
		Assert.Equal(20, _server.balance["J"]);
		Assert.Equal(1, _gbm.extGuardianSkillSlot);
		Assert.Equal("20", Text("jewel"));
		Assert.True(_sel[2].isUsable);
		Assert.Equal("GS003", _sel[2].skillInfo.skillID);
	}

	[Theory]
	[InlineData(29, 0, "The purchase failed.")]
	[InlineData(50, 2, "No more skill slots can be bought.")]
	public void SkillSlotPurchaseIsRefused(int jewels, int ext, string notice) {
		_server.balance["J"] = jewels;
		_gbm.extGuardianSkillSlot = ext;
		Open();
		_panel.PurchaseGuardianSkillSlot();
		_dialog.OnButton1Click();
		Frames(2);
		Assert.Equal("[572a01]" + notice + "[-]", Text("dialog"));
		Assert.Equal(jewels, _server.balance["J"]);
		Assert.Equal(ext, _gbm.extGuardianSkillSlot);
	}

	[Theory]
	[InlineData(0, 125)]
	[InlineData(1, 150)]
	public void NeedDefencePointAddsTheDropObjectPerSlotUsingIt(int ext, int dp) {
		_gbm.extGuardianSkillSlot = ext;
		Assert.Equal(dp, _golem.needDefencePoint);
	}

	[Theory]
	[InlineData("none", false)]
	[InlineData("drop", true)]
	[InlineData("condition2", true)]
	[InlineData("cleared", true)]
	[InlineData("emptyNew", false)]
	[InlineData("newSkill", true)]
	[InlineData("lockedSlot", false)]
	public void IsChangedComparesTheTemporarySave(string change, bool changed) {
		GI.TempSaveData temp = new GI.TempSaveData { dropObject = _golem.dropObject,
			skillInfos = new[] { Skill("GS001", "HP", "50", true), null, Skill("GS003", "TIME", "10", true), null } };
		_golem.tempSaveData = temp;
		switch (change) {
		case "drop": temp.dropObject = Drop("DO002"); break;
		case "condition2": temp.skillInfos[0].condition2 = "30"; break;
		case "cleared": temp.skillInfos[0] = null; break;
		case "emptyNew": temp.skillInfos[1] = new SI(); break;
		case "newSkill": temp.skillInfos[1] = Skill("GS002", "HP", "30", false); break;
		case "lockedSlot": temp.skillInfos[2].skillID = "GS004"; break;
		}
		Assert.Equal(changed, _golem.isChanged);
	}

	[Fact]
	public void MainSettingLabelsShowTheChoices() {
		GBattleMainSettingUI main = MakeInactive<GBattleMainSettingUI>();
		SetAll(main, "_stageName", L("stage"), "_dropObjectName", L("mainDrop"), "_melodyBallName", L("ball"), "_guardianName", L("guardian"));
		// Text left in a label from the scene is cleared when the main setting UI becomes active.
		Text("stage", "left in the scene");
		main.gameObject.SetActive(true);
		Assert.Equal("", Text("stage"));
		_golem.tempSaveData = new GI.TempSaveData { dropObject = Drop("DO002") };
		main.UpdateMainSettingInfo(_gbm.selectedGBattleStage, _gbm.selectedMelodyBall, _golem);
		Assert.Equal(new[] { "Dark Forest (20 DP)", "★2 Rare Frost Queen (10DP)", "Smoke Bomb", "★3 LV2 Stone Golem (125DP)" },
			new[] { Text("stage"), Text("ball"), Text("mainDrop"), Text("guardian") });
		// Null stage, ball and guardian clear all four labels.
		main.UpdateMainSettingInfo(null, null, null);
		Assert.Equal(new[] { "", "", "", "" }, new[] { Text("stage"), Text("ball"), Text("mainDrop"), Text("guardian") });
	}

	[Theory]
	[InlineData(null, null, false, false, true, true)]
	[InlineData("Level 10", "J30", true, false, false, false)]
	[InlineData(null, "J30", true, true, true, false)]
	public void ListItemStatesAndOpenDisable(string reason, string cost, bool disabled, bool purchasable, bool title, bool dp) {
		GBattleSettingListItem item = Make<GBattleSettingListItem>();
		CostUI costUI = Make<CostUI>();
		SetAll(costUI, "_icon", W<UISprite>("icon"), "_amount", L("amount"));
		SetAll(item, "_titleName", L("title"), "_needDP", L("needDP"), "_baseImage", W<UISprite>("base"), "_usedImage", W<UISprite>("used"),
			"_selectImage", W<UISprite>("select"), "_disableReason", L("reason"), "_purchaseCost", costUI);
		item.SetData("DO002", "Smoke Bomb", "8 DP", true, reason, cost);
		Assert.Equal(new[] { disabled, purchasable, title, dp, null != reason, purchasable, true },
			new[] { item.isDisable, item.isPurchasable, Shown("title"), Shown("needDP"), Shown("reason"), costUI.gameObject.activeSelf, Shown("used") });
		Assert.Equal(disabled ? Color.gray : Color.white, ((UISprite)_w["base"]).color);
		item.OpenDisable();
		Assert.Equal(new[] { false, false, true, true, false, false },
			new[] { item.isDisable, item.isPurchasable, Shown("title"), Shown("needDP"), Shown("reason"), costUI.gameObject.activeSelf });
		Assert.Equal(Color.white, ((UISprite)_w["base"]).color);
	}

	[Fact]
	public void DetailButtonSelectsOnlyAfterItsShowAnimation() {
		GuardianDetail detail = MakeInactive<GuardianDetail>();
		Set(detail, "_guardianName", L("detail"));
		detail.gameObject.SetActive(true);
		GuardianDetailButton button = MakeInactive<GuardianDetailButton>();
		SetAll(button, "_scaler", button.gameObject.AddComponent<TweenScale>(), "_itemBase", W<UISprite>("base"), "_itemIcon", W<UISprite>("icon"),
			"_gradeLevelImage", W<UISprite>("grade"), "_itemName", L("item"));
		GI drake = new GI { itemUID = "U2", itemData = DataManager.Instance.guardianLiteralTable["G002"] };
		button.SetData(drake, detail);
		Assert.Equal(new[] { "ItemDetail_Frame_Material_01", "Detail_Drake", "Common_IconGrade4Rare", "Fire Drake" },
			new[] { Sprite("base"), Sprite("icon"), Sprite("grade"), Text("item") });
		// Selecting five frames after ItemShow is ignored; after twelve frames in all the detail
		// panel takes the guardian.
		button.ItemShow();
		Frames(5);
		button.OnSelectItem();
		Assert.Null(detail.selectedGuardian);
		Frames(7);
		button.OnSelectItem();
		Assert.Same(drake, detail.selectedGuardian);
		Assert.Equal("Fire Drake", Text("detail"));
	}

	[Fact]
	public void MelodyBallPanelShowsTheBallAndPreviewsItsSong() {
		GBattleMelodyBallSettingUI ui = MakeInactive<GBattleMelodyBallSettingUI>();
		SetAll(ui, "_melodyBallName", L("ball").gameObject.AddComponent<DRARINORLocalization>(), "_expGauge", W<UISprite>("gauge"), "_expText", L("exp"),
			"_bpmValue", L("bpm"), "_tpnValue", L("tpn"), "_noteSpeed", L("speed"), "_noteLevel", L("level"), "_defencePoint", L("ballDP"),
			"_bpmToolTip", Tip("bpmTip"), "_tpnToolTip", Tip("tpnTip"));
		ui.gameObject.SetActive(true);
		AudioClip song1 = Song("Song1"), song2 = Song("Song2");
		ui.Init();
		// Level 2 with 750 exp shows "50.0%" and a half-filled gauge; the tooltip labels come from
		// the keys given to Tip.
		Assert.Equal(new[] { "★2 Rare Frost Queen", "50.0%", "120", "4", "x1.5", " A, B", "10", "BPM", "Notes per beat of the melody." },
			new[] { Text("ball"), Text("exp"), Text("bpm"), Text("tpn"), Text("speed"), Text("level"), Text("ballDP"), Text("bpmTiptitle"), Text("tpnTiptext") });
		Assert.Equal(0.5f, ((UISprite)_w["gauge"]).fillAmount, 4);

		AudioSource bgm = AudioManager.Instance.GetComponent<AudioSource>();
		// The first press plays the ball: the play mark hides, the ball monster runs its animation
		// and the background music plays Song1.
		ui.OnPlayMelodyBall();
		Frames(1);
		Assert.True(ui.melodyBallPlayed);
		Assert.False(_setting.playMark.activeSelf);
		Assert.Equal("animation", _setting.melodyBallMon.AnimationName);
		Assert.True(bgm.isPlaying);
		Assert.Same(song1, bgm.clip);

		// Picking another ball does not change the playing song; the clip becomes Song2 only once
		// the UI is closed.
		ui.SelectMelodyBall(Ball("M2", "Song2"));
		Frames(1);
		Assert.Same(song1, bgm.clip);
		ui.CloseUI();
		Frames(1);
		Assert.Same(song2, bgm.clip);

		// A second press stops the preview: the mark returns, the animation clears and the music
		// stops.
		ui.OnPlayMelodyBall();
		Frames(1);
		Assert.False(ui.melodyBallPlayed);
		Assert.True(_setting.playMark.activeSelf);
		Assert.Null(_setting.melodyBallMon.AnimationName);
		Assert.False(bgm.isPlaying);
	}

	/// <summary>
	/// Makes a component and records it under its key for the reading helpers.
	/// </summary>
	T W<T>(string key) where T : Component {
		T c = Make<T>(key);
		_w[key] = c;
		return c;
	}

	UILabel L(string key) { return W<UILabel>(key); }

	/// <summary>
	/// With a text given, sets the label first and then returns it, so one helper serves both
	/// writing and reading.
	/// </summary>
	string Text(string key, string text = null) {
		if (null != text) ((UILabel)_w[key]).text = text;
		return ((UILabel)_w[key]).text;
	}

	string Sprite(string key) { return ((UISprite)_w[key]).spriteName; }

	bool Shown(string key) { return _w[key].gameObject.activeSelf; }

	/// <summary>
	/// The tooltip's labels are keyed by the given key plus "title" and "text", for example
	/// "tip1text".
	/// </summary>
	ToolTipEvent Tip(string key) {
		ToolTipEvent tip = Make<ToolTipEvent>();
		SetAll(tip, "_titleLabel", L(key + "title"), "_textLabel", L(key + "text"));
		return tip;
	}

	/// <summary>
	/// The arguments are field name and value pairs; an odd count makes pairs[i + 1] run past the
	/// end and throw.
	/// </summary>
	static void SetAll(Object target, params object[] pairs) {
		for (int i = 0; i < pairs.Length; i += 2) Set(target, (string)pairs[i], pairs[i + 1]);
	}

	static GBattleSettingSkillSelector.ConditionChoice Choice(string condition1, params string[] condition2) {
		return new GBattleSettingSkillSelector.ConditionChoice { condition1 = condition1, condition2 = condition2 };
	}

	static SI Skill(string id, string condition1, string condition2, bool useDrop) {
		return new SI { skillID = id, condition1 = condition1, condition2 = condition2, useDropObject = useDrop };
	}

	static TableDataDef.GuardianBattleDropObjectData Drop(string id) {
		return DataManager.Instance.guardianBattleDropObjectTable[id];
	}

	/// <summary>
	/// Every ball made here shares level 2, 750 exp and the same table data, and differs only in
	/// UID and song.
	/// </summary>
	static TypeDef.MelodyBallInfo Ball(string uid, string song) {
		return new TypeDef.MelodyBallInfo { itemUID = uid, level = 2, exp = 750, itemData = new TableDataDef.MelodyBallData { nameID = "1402",
			grade = 2, rare = 1, maxLevel = 5, accrueExpType = "EXP_MELODYBALL", needDefencePoint = 10, BGMPrefab = song, BPM = 120, TPN = 4,
			noteSpeed = 1.5f, noteLevel = new[] { "A", "", "B" } } };
	}

	/// <summary>
	/// Registers a GameObject under Sound/BGM/name holding a 10 second mono clip (441000 samples at
	/// 44100 Hz) in its BGMSetting, and returns that clip so tests can compare the playing clip by
	/// reference.
	/// </summary>
	static AudioClip Song(string name) {
		GameObject go = new GameObject(name);
		Host.AddAsset("Sound/BGM/" + name, go);
		AudioClip clip = AudioClip.Create(name, 441000, 1, 44100, false);
		Set(go.AddComponent<BGMSetting>(), "_bgm", clip);
		return clip;
	}
}
