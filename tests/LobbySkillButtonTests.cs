/*
 * Exercises the lobby skill button against the selected character's job, level and learned skill
 * levels, all held in the PlayInfomation singleton. Build replaces that character and optionally
 * records a learned level. It then wires the icon, level labels, selection and upgrade marks and a
 * cost widget into the button's private fields before InitData reads the skill data. One test runs
 * select, learn and upgrade through a lobby manager whose skill UI owns the effects and sounds,
 * and the theory checks the purchase view against the level view.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbySkillButtonTests : SceneTest {
	SkillButton _button;

	/// <summary>
	/// Reads shared singleton state, so each Build must replace whatever an earlier test left
	/// there.
	/// </summary>
	static TypeDef.CharInfo Character { get { return PlayInfomation.Instance.selectedCharacter; } }

	/// <summary>
	/// Looks up children by the object names given in Build, such as "Icon" or "BuyLv".
	/// </summary>
	T Part<T>(string name) where T : Component {
		return _button.transform.Find(name).GetComponent<T>();
	}

	bool Shown(string name) {
		return _button.transform.Find(name).gameObject.activeSelf;
	}

	void Build(TypeDef.ECharacterJob job, int level, string skillID, int learnedLevel) {
		PlayInfomation.Instance.selectedCharacter = new TypeDef.CharInfo { job = job, level = level };
		// Only a positive level is stored; 0 leaves the skill absent from learnSkillInfo, which
		// the button shows as not yet bought.
		if(learnedLevel > 0) Character.learnSkillInfo[skillID] = learnedLevel;
		_button = Make<SkillButton>();
		var t = _button.transform;
		Set(_button, "skillIcon", Make<UISprite>("Icon", t));
		Set(_button, "skillLV", Make<UILabel>("Lv", t));
		Set(_button, "skillPurchaseLV", Make<UILabel>("BuyLv", t));
		Set(_button, "_selectImage", Make<UISprite>("Select", t));
		Set(_button, "_ableUpgradeImage", Make<UISprite>("Upgrade", t));
		var cost = Make<CostUI>("Cost", t);
		Set(cost, "_icon", Make<UISprite>("Icon", cost.transform));
		Set(cost, "_amount", Make<UILabel>("Amount", cost.transform));
		Set(_button, "_costUI", cost);
		_button.InitData(new TableDataDef.CharSkillData { skillID = skillID, iconName = "Skill_" + skillID });
	}

	/// <summary>
	/// Searches every AudioSource under AudioManager, inactive ones included, for one currently
	/// playing the clip.
	/// </summary>
	static bool Playing(AudioClip clip) {
		return Array.Exists(AudioManager.Instance.GetComponentsInChildren<AudioSource>(true), s => s.clip == clip && s.isPlaying);
	}

	[Fact]
	public void SelectLearnAndUpgrade_ShowsLevelAndPlaysEffects() {
		var ui = MakeInactive<CharacterSkillUI>();
		Set(ui, "_learnEffect", Make<ParticleSystem>("Learn", ui.transform));
		Set(ui, "_upgradeEffect", Make<ParticleSystem>("Upgrade", ui.transform));
		ui._learnSound = AudioClip.Create("learn", 100, 1, 100, false);
		ui._upgradeSound = AudioClip.Create("upgrade", 100, 1, 100, false);
		// The learn effect starts hidden so that its activation by EffectOn can be observed.
		ui.learnEffect.gameObject.SetActive(false);
		ui.gameObject.SetActive(true);
		var lobby = MakeInactive<LobbyUIManager>();
		Set(lobby, "_characterSkillUI", ui);
		lobby.gameObject.SetActive(true);

		Build(TypeDef.ECharacterJob.KNIGHT, 5, "SK_K01", 0);
		_button.transform.position = new Vector3(3f, 1f, 0f);
		string picked = null;
		_button.OnSkillSelected = id => picked = id;
		_button.SelectedButton(true);
		_button.OnSelected();
		Assert.Equal("SK_K01", picked);
		Assert.True(Shown("Select"));
		Assert.Equal("Skill_SK_K01", Part<UISprite>("Icon").spriteName);
		Assert.Equal("Lv.1", Part<UILabel>("BuyLv").text);

		Character.learnSkillInfo["SK_K01"] = 1;
		// InitData runs again with the button's own skill data so the new learned level 1 is read
		// before EffectOn.
		_button.InitData(_button.skillData);
		// An id that is not the button's skill leaves the learn effect hidden.
		_button.EffectOn("SK_W01");
		Assert.False(ui.learnEffect.gameObject.activeSelf);
		_button.EffectOn("SK_K01");
		Assert.False(Shown("Select"));
		Assert.Equal(".1/3", Part<UILabel>("Lv").text);
		Assert.True(ui.learnEffect.gameObject.activeSelf && ui.learnEffect.isPlaying);
		// The learn effect is moved to the button's world position, (3, 1, 0).
		Assert.Equal(new Vector3(3f, 1f, 0f), ui.learnEffect.transform.position);
		Assert.True(Playing(ui._learnSound));
		Assert.False(ui.upgradeEffect.isPlaying);

		// Raising the level from 1 to 2 makes EffectOn play the upgrade effect and sound instead
		// of the learn ones.
		Character.learnSkillInfo["SK_K01"] = 2;
		_button.EffectOn("SK_K01");
		Assert.True(ui.upgradeEffect.isPlaying);
		Assert.True(Playing(ui._upgradeSound));
	}

	// learned 0: purchase view "Lv.<unlock>" with the gold of level 1, grey while the level is short;
	// learned: "<lv>/<max>" and the upgrade mark when the next level exists and is reachable.
	[Theory]
	[InlineData(TypeDef.ECharacterJob.KNIGHT, 1, "SK_K01", 0, "Lv.1", "500", false, false)]
	[InlineData(TypeDef.ECharacterJob.THIEF, 2, "SK_T01", 0, "Lv.3", "800", true, false)]
	[InlineData(TypeDef.ECharacterJob.KNIGHT, 4, "SK_K01", 1, ".1/3", null, false, false)]
	[InlineData(TypeDef.ECharacterJob.KNIGHT, 5, "SK_K01", 1, ".1/3", null, false, true)]
	[InlineData(TypeDef.ECharacterJob.WIZARD, 20, "SK_W01", 2, ".2/2", null, false, false)]
	public void InitData_ShowsPurchaseOrLevelAndUpgradeMark(TypeDef.ECharacterJob job, int level, string skillID, int learned, string lvText, string gold, bool grey, bool upgradeMark) {
		Build(job, level, skillID, learned);
		// Exactly one of the two level labels is shown, chosen by whether the skill has been
		// learned.
		Assert.Equal(learned == 0, Shown("BuyLv"));
		Assert.Equal(learned > 0, Shown("Lv"));
		Assert.Equal(lvText, Part<UILabel>(learned == 0 ? "BuyLv" : "Lv").text);
		// The cost widget appears only in the purchase view, showing the level 1 gold with the
		// "Shop_Gold_04" icon.
		Assert.Equal(gold != null, Shown("Cost"));
		if(gold != null) {
			Assert.Equal(gold, _button.transform.Find("Cost/Amount").GetComponent<UILabel>().text);
			Assert.Equal("Shop_Gold_04", _button.transform.Find("Cost/Icon").GetComponent<UISprite>().spriteName);
		}
		// In the THIEF row, character level 2 is short of unlock level 3, so the icon turns grey.
		Assert.Equal(grey ? Color.gray : Color.white, Part<UISprite>("Icon").color);
		Assert.Equal(upgradeMark, Shown("Upgrade"));
	}
}
