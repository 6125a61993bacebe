/*
 * Scene tests for the dungeon-select popup. Build wires its labels, sprites, button collider,
 * reward icons and a scroll list into private fields by name, along with the lobby and topmost UI
 * it calls into. Stage clear records, play dates and the reset time are written into the shared
 * PlayInfomation singleton before Open, because the list reads them when it builds rows. Selecting
 * a row fills the popup's details and decides the enter button's state. Entering hands the row's
 * data to the singleton and moves the lobby to its ready panel.
 */
using System;
using UnityEngine;
using Xunit;

public class DungeonListTests : SceneTest {
	/// <summary>
	/// Handles kept from Build so that asserts can read the popup's widgets directly.
	/// </summary>
	LobbySelectDungeon _popup;
	DungeonListItemManager _list;
	UILabel _remain, _name, _ap, _exp, _enterText;
	UISprite _boss;
	UISprite[] _icons, _grades;
	CostUI _reward1, _gold;
	BoxCollider _enter;
	GameObject _ready;
	LobbyToolTip _tip;

	/// <summary>
	/// Shared singleton. Each test seeds it before opening the popup.
	/// </summary>
	static PlayInfomation Info { get { return PlayInfomation.Instance; } }

	// Stage record with one grade per level holding that many star flags.
	static void Clear(string stageID, params int[] starsPerLevel) {
		// Each entry sets star1 when its count is above 0 and star2 when it is above 1. For
		// example, Clear(id, 2, 1) gives the first level both stars and the second level only
		// star1.
		var grades = new TypeDef.StageClearInfo.GradeInfo[starsPerLevel.Length];
		for(int i = 0; i < grades.Length; i++)
			grades[i] = new TypeDef.StageClearInfo.GradeInfo { stageLevel = (TypeDef.EStageLevel)(i == 2 ? 3 : i), stageStar1 = starsPerLevel[i] > 0, stageStar2 = starsPerLevel[i] > 1 };
		// Replaces any earlier record for the same stage.
		Info.stageClearInfos[stageID] = new TypeDef.StageClearInfo { gradeInfos = grades };
	}

	static void UnlockAll() {
		// Marks each prerequisite stage these tests use as cleared with full stars on three
		// levels.
		foreach(string stage in new[] { "T1Z1S5", "T1Z1S10", "T1Z2S5", "T2Z1S5" }) Clear(stage, 2, 2, 2);
	}

	static CostUI Cost(Transform parent) {
		var c = Make<CostUI>("Cost", parent);
		Set(c, "_icon", Make<UISprite>("Icon", c.transform));
		Set(c, "_amount", Make<UILabel>("Amount", c.transform));
		return c;
	}

	static DungeonListItem RowPrefab() {
		// A prefab the list copies once per row.
		var row = MakePrefab<DungeonListItem>("Row");
		var t = row.transform;
		Set(row, "_bossIcon", Make<UISprite>("Boss", t));
		Set(row, "_newTag", Make<UISprite>("New", t));
		Set(row, "_dungeonNameText", Make<UILabel>("Name", t));
		Set(row, "_lockFrame", new GameObject("Lock") { transform = { parent = t } });
		Set(row, "_lockAlramText", Make<UILabel>("LockText", t));
		// Index 0 is named Enable and index 1 Disable, the names that Shown looks up.
		Set(row, "_alramTag", new[] { Make<UISprite>("Enable", t), Make<UISprite>("Disable", t) });
		return row;
	}

	DungeonListItemManager List(Transform parent) {
		// Created inactive so its fields are wired before it is switched on. Build and the
		// list-fill test activate it afterwards.
		var list = MakeInactive<DungeonListItemManager>("List", parent);
		list.gameObject.AddComponent<UIPlayTween>();
		var view = Make<UIScrollView>("View", list.transform);
		Set(list, "_scrollView", view);
		Set(list, "_grid", Make<UIGrid>("Grid", view.transform));
		Set(list, "_itemPrefab", RowPrefab());
		return list;
	}

	DungeonListItem Row(int i) {
		// Passing true includes inactive rows, so indices follow child order whether or not a row
		// is shown.
		return _list.GetComponentsInChildren<DungeonListItem>(true)[i];
	}

	static bool Shown(DungeonListItem row, string child) {
		// Reads the child's own active flag, not whether its parents are active.
		return row.transform.Find(child).gameObject.activeSelf;
	}

	void Build() {
		// KNIGHT is the default job. The reward test overrides it.
		Info.selectedCharacter = new TypeDef.CharInfo { job = TypeDef.ECharacterJob.KNIGHT };
		// Puts the next reset 2.5 h ahead, so the previous one was 21.5 h ago.
		Info.dungeonResetTime = DateTime.UtcNow.AddHours(2.5);
		var lobby = MakeInactive<LobbyUIManager>();
		_ready = new GameObject("Ready");
		// The ready panel starts hidden, so an entry shows up as _ready becoming active.
		_ready.SetActive(false);
		Set(lobby, "_readyPanel", _ready);
		// The lobby is activated only after its panel is wired.
		lobby.gameObject.SetActive(true);

		var top = MakeInactive<TopmostUI>();
		var dialog = MakeInactive<PopUpDialogue>("Dialog", top.transform);
		Set(dialog, "_content", Make<UILabel>("Content", dialog.transform));
		Set(top, "_popUpDialogue", dialog);
		Set(top, "_lobbyToolTip", _tip = MakeInactive<LobbyToolTip>("Tip", top.transform));
		Set(_tip, "_itemIcon", Make<UISprite>("Icon", _tip.transform));
		Set(_tip, "_itemGrade", Make<UISprite>("Grade", _tip.transform));
		top.gameObject.SetActive(true);

		_popup = MakeInactive<LobbySelectDungeon>("Popup");
		var t = _popup.transform;
		Set(_popup, "_remainTimeText", _remain = Make<UILabel>("Remain", t));
		Set(_popup, "_bossIcon", _boss = Make<UISprite>("Boss", t));
		Set(_popup, "_dungeonName", _name = Make<UILabel>("Name", t));
		Set(_popup, "_needApText", _ap = Make<UILabel>("AP", t));
		Set(_popup, "_rewardExpText", _exp = Make<UILabel>("Exp", t));
		Set(_popup, "_reward1", _reward1 = Cost(t));
		Set(_popup, "_acquirableGold", _gold = Cost(t));
		Set(_popup, "_enterDungeonButtonText", _enterText = Make<UILabel>("EnterText", t));
		var button = Make<UIButton>("Enter", t);
		button.gameObject.AddComponent<UISprite>();
		// The tests treat this collider's enabled flag as the enter button's state.
		_enter = button.gameObject.AddComponent<BoxCollider>();
		Set(_popup, "_enterDungeonButton", button);
		Set(_popup, "_rewardIconList", _icons = new[] { Make<UISprite>("I0", t), Make<UISprite>("I1", t), Make<UISprite>("I2", t) });
		Set(_popup, "_rewardEquipGradeIconList", _grades = new[] { Make<UISprite>("G0", t), Make<UISprite>("G1", t) });
		Set(_popup, "_listManager", _list = List(t));
		// Switched on only after the list is fully wired into the popup.
		_list.gameObject.SetActive(true);
	}

	void Open() {
		_popup.ShowUI();
		// Lets frame-driven setup fill the rows before any assert.
		Frames(5);
	}

	[Fact]
	public void OpenSelectAndEnter_GoesToReady() {
		Build();
		UnlockAll();
		// The reset is one hour ahead. This dungeon has no play date, so the label shows the ready
		// text, not a countdown.
		Info.dungeonResetTime = DateTime.UtcNow.AddSeconds(3600.9);
		Open();
		Assert.Equal("Select a dungeon", _name.text);
		Assert.False(_boss.gameObject.activeSelf);
		// With no row selected, the enter collider stays off.
		Assert.False(_enter.enabled);

		DungeonListItem row = Row(0);
		Assert.Equal(DungeonListItem.ListState.ENTER_ENABLE, row.dungeonState);
		row.OnSelectItem();
		Assert.Equal("Ready to enter", _remain.text);
		Assert.Equal("Boss_Icon_01", _boss.spriteName);
		Assert.Equal("Goblin Den", _name.text);
		Assert.Equal("5", _ap.text);
		Assert.Equal("500", _exp.text);
		Assert.True(_enter.enabled);
		Assert.Equal(Color.white, _enterText.color);
		// The countdown refresh due since opening leaves the label as it is.
		System.Threading.Thread.Sleep(1000);
		Frames(1);
		Assert.Equal("Ready to enter", _remain.text);

		_popup.ShowRewardEquipToolTip(ToolTipEvent.EventType.DUNGEON_REWARD_EQUIP2);
		Assert.True(_tip.gameObject.activeSelf);
		Assert.Equal("Detail_Armor_01", _tip.transform.Find("Icon").GetComponent<UISprite>().spriteName);

		_popup.OnEnterDungeon();
		Assert.False(_popup.gameObject.activeSelf);
		// The entered stage must be the row's own data object, not a copy.
		Assert.Same(row.dungeonData, Info.selectedStageData);
		Assert.Equal(TypeDef.ELobbyState.GAME_READY, LobbyUIManager.Instance.lobbyState);
		Assert.True(_ready.activeSelf);
	}

	// Rows are walked T{w}Z{z}ZD{m} from 1 at each level; a gap ends the map, zone or world walk.
	[Fact]
	public void UpdateData_FillsRowsInIdOrderUpToGaps() {
		// The ids are shuffled so that order comes from the walk, not from the table. T1Z1ZD3 is
		// dropped because ZD2 is missing, T1Z4ZD1 because zone 3 is missing, and T4Z1ZD1 because
		// world 3 is missing.
		string rows = "";
		foreach(string id in new[] { "T1Z2ZD2", "T1Z1ZD1", "T2Z1ZD1", "T1Z1ZD3", "T1Z2ZD1", "T1Z4ZD1", "T4Z1ZD1" })
			rows += id + ",1001,Boss_" + id + ",T1Z1S5,3,5,ZONE_DUNGEON,BOSS,NONE,x,MS_D001,0.3\n";
		// The table has two header lines, the rows, and an END line.
		Host.AddAsset("DataTable/Dungeon/ZoneDungeon", new TextAsset("id\ntype\n" + rows + "END\n"));
		_list = List(null);
		var tween = _list.gameObject.AddComponent<TweenPosition>();
		// The tween starts disabled, so the later check shows that InitItem(true) enabled it.
		tween.enabled = false;
		_list.gameObject.SetActive(true);
		_list.InitItem(true);

		// Four rows are filled. The other three are expected to carry no data.
		string[] expected = { "T1Z1ZD1", "T1Z2ZD1", "T1Z2ZD2", "T2Z1ZD1", null, null, null };
		for(int i = 0; i < expected.Length; i++)
			Assert.Equal(expected[i], Row(i).dungeonData == null ? null : Row(i).dungeonData.stageID);
		Assert.Equal("Boss_T1Z2ZD2", Row(2).transform.Find("Boss").GetComponent<UISprite>().spriteName);
		Assert.True(tween.enabled);
	}

	// stars: star flags per grade (NORMAL, HARD, HELL; a leading 0 turns NORMAL into HARD, so not cleared on NORMAL); playedHoursAgo -1 = never. The reset is 2.5 h ahead, the last one 21.5 h ago.
	[Theory]
	[InlineData(0, "0,2,2", -1, DungeonListItem.ListState.LOCK, false)]
	[InlineData(0, "2", -1, DungeonListItem.ListState.LOCK, false)]
	[InlineData(0, "2,1", -1, DungeonListItem.ListState.ENTER_ENABLE, true)]
	[InlineData(0, "2,1", 22, DungeonListItem.ListState.ENTER_ENABLE, false)]
	[InlineData(0, "2,1", 21, DungeonListItem.ListState.ENTER_DISABLE, false)]
	public void DungeonInfoUpdate_StateFromClearStarsAndPlayDate(int row, string stars, int playedHoursAgo, DungeonListItem.ListState state, bool newTag) {
		Build();
		if(stars != "") {
			string[] s = stars.Split(',');
			// Row 0 depends on T1Z1S5 and row 1 on T1Z2S5.
			Clear(row == 0 ? "T1Z1S5" : "T1Z2S5", Array.ConvertAll(s, int.Parse));
			if(s[0] == "0") Info.stageClearInfos[row == 0 ? "T1Z1S5" : "T1Z2S5"].gradeInfos[0].stageLevel = TypeDef.EStageLevel.HARD;
		}
		string id = row == 0 ? "T1Z1ZD1" : "T1Z2ZD1";
		// The reset is 2.5 h ahead, so the last one was 21.5 h ago. A play 22 h ago predates it
		// and leaves the row enterable, while one 21 h ago falls after it and disables entry.
		if(playedHoursAgo >= 0) Info.dungeonPlayDates[id] = DateTime.UtcNow.AddHours(-playedHoursAgo);
		Open();

		DungeonListItem item = Row(row);
		bool selected = false;
		// Records whether selection reaches the callback. A locked row must not call it.
		item.OnItemSelected = x => selected = true;
		item.OnSelectItem();
		Assert.Equal(state, item.dungeonState);
		Assert.Equal(newTag, Shown(item, "New"));
		Assert.Equal(state == DungeonListItem.ListState.LOCK, Shown(item, "Lock"));
		Assert.Equal(state == DungeonListItem.ListState.ENTER_ENABLE, Shown(item, "Enable"));
		Assert.Equal(state == DungeonListItem.ListState.ENTER_DISABLE, Shown(item, "Disable"));
		Assert.Equal(state != DungeonListItem.ListState.LOCK, selected);
		if(state == DungeonListItem.ListState.LOCK)
			Assert.Equal(row == 0 ? "Clear Green Meadow to unlock." : "Clear Dark Forest to unlock.", item.transform.Find("LockText").GetComponent<UILabel>().text);
	}

	// reward1 "icon amount" or null when hidden; the two class reward icons and grade marks, or null when hidden. The first row is picked before, so none of its rewards may stay.
	[Theory]
	[InlineData(0, TypeDef.ECharacterJob.KNIGHT, "Shop_Jewel_04 5", "Inven_Sword_01", "Common_IconGrade1", "Inven_Armor_01", "Common_IconGrade2", "500", "1,000")]
	[InlineData(1, TypeDef.ECharacterJob.WIZARD, "Shop_CashIcon_04 10", "Inven_Robe_01", "Common_IconGrade2", null, null, "700", "1,500")]
	[InlineData(3, TypeDef.ECharacterJob.THIEF, null, null, null, null, null, "1,200", "3,000")]
	public void SelectZoneDungeon_ShowsRewardsOfTheClass(int row, TypeDef.ECharacterJob job, string reward1, string icon1, string grade1, string icon2, string grade2, string exp, string gold) {
		Build();
		UnlockAll();
		Info.selectedCharacter.job = job;
		Open();
		Row(0).OnSelectItem();
		Row(row).OnSelectItem();

		// reward1 counts as shown only when both its cost widget and the first icon are active.
		Assert.Equal(reward1 != null, _reward1.gameObject.activeSelf && _icons[0].gameObject.activeSelf);
		if(reward1 != null)
			Assert.Equal(reward1, _reward1.transform.Find("Icon").GetComponent<UISprite>().spriteName + " " + _reward1.transform.Find("Amount").GetComponent<UILabel>().text);
		Assert.Equal(icon1, _icons[1].gameObject.activeSelf ? _icons[1].spriteName : null);
		Assert.Equal(icon2, _icons[2].gameObject.activeSelf ? _icons[2].spriteName : null);
		Assert.Equal(grade1, _icons[1].gameObject.activeSelf ? _grades[0].spriteName : null);
		Assert.Equal(grade2, _icons[2].gameObject.activeSelf ? _grades[1].spriteName : null);
		Assert.Equal(exp, _exp.text);
		Assert.Equal(gold, _gold.transform.Find("Amount").GetComponent<UILabel>().text);
	}

	// Played since the last reset: the countdown stays, the enter button is off and ignored; the label refreshes when its hour runs out.
	[Fact]
	public void SelectPlayedDungeon_DisablesEnterAndCountsDown() {
		Build();
		UnlockAll();
		// A play one hour ago falls after the last reset, so entry is closed.
		Info.dungeonPlayDates["T1Z1ZD1"] = DateTime.UtcNow.AddHours(-1);
		Open();
		// Set after Open so the countdown starts at 3600.9 s, which reads as 1 hour. After the 1 s
		// sleep, 3599.9 s remain, which reads as 59 minutes.
		Info.dungeonResetTime = DateTime.UtcNow.AddSeconds(3600.9);
		Row(0).OnSelectItem();
		Assert.Equal("Dungeon reset : 1 hours left", _remain.text);
		Assert.False(_enter.enabled);
		Assert.Same(_enter, Info.exceptDisableCollider);
		Assert.Equal(Color.gray, _enterText.color);
		// With entry disabled, the call must leave the popup open and the ready panel hidden.
		_popup.OnEnterDungeon();
		Assert.True(_popup.gameObject.activeSelf);
		Assert.False(_ready.activeSelf);

		System.Threading.Thread.Sleep(1000);
		Frames(1);
		Assert.Equal("Dungeon reset : 59 minutes left", _remain.text);
	}

	// A reset time already past counts from the same time a day later.
	[Theory]
	[InlineData(-21.5, "2 hours left")]
	[InlineData(0.51, "30 minutes left")]
	public void ShowUI_ShowsTimeToTheNextReset(double resetInHours, string text) {
		Build();
		// -21.5 h rolls forward a day to 2.5 h, which shows as 2 hours. 0.51 h is 30.6 minutes,
		// which shows as 30, so both units are cut down to whole numbers.
		Info.dungeonResetTime = DateTime.UtcNow.AddHours(resetInHours);
		// No frames pass, so ShowUI must set the label right away.
		_popup.ShowUI();
		Assert.Equal("Dungeon reset : " + text, _remain.text);
	}
}
