/*
 * Tests the two skill buttons against a scene set to normal play: one fills with charge points,
 * and one counts down a cool time. Each button is built inactive so its parts are in place before
 * it wakes. Its OnUseSkill callback counts calls in _used and answers with _accept, so a test can
 * tell a fired skill from a refused one and from no call at all.
 */
using UnityEngine;
using Xunit;

public class SkillButtonPlayTests : SceneTest {
	/// <summary>
	/// Calls to OnUseSkill and the value it returns; xUnit makes a new instance for each test, so
	/// these start fresh.
	/// </summary>
	int _used;
	bool _accept = true;
	UISprite _front, _back;
	ParticleSystem _fillMax, _loop;

	// The game state and GameUtil's particle handling.
	void PlayScene() {
		// The game state starts at NORMAL_PLAY, where a full button fires.
		Make<GameScript>().gameState = TypeDef.EGameState.NORMAL_PLAY;
		GameUtil util = MakeInactive<GameUtil>();
		Set(util, "_uiLayerEffect", Make<UISprite>());
		Set(util, "_stageLayerEffect", Make<UISprite>());
		util.gameObject.SetActive(true);
	}

	static ParticleSystem Effect(string name, Transform parent) {
		ParticleSystem effect = Make<ParticleSystem>(name, parent);
		// A 0.5 s duration for the effects the buttons play when full.
		Set(effect, "duration", 0.5f);
		return effect;
	}

	SkillButtonCharge ChargeButton() {
		PlayScene();
		SkillButtonCharge button = MakeInactive<SkillButtonCharge>();
		button.gameObject.AddComponent<UISprite>();
		button.gameObject.AddComponent<BoxCollider>();
		RuntimeChangeScale root = Make<RuntimeChangeScale>("ImageRoot", button.transform);
		Set(button, "_imageRoot", root.gameObject);
		Set(button, "_iconFront", _front = Make<UISprite>("Front", root.transform));
		Set(button, "_iconBack", _back = Make<UISprite>("Back", root.transform));
		Set(button, "_fillMaxEffect", _fillMax = Effect("FillMax", button.transform));
		Set(button, "_fillMaxLoopEffect", _loop = Effect("FillMaxLoop", button.transform));
		button.gameObject.SetActive(true);
		button.OnUseSkill = () => { _used++; return _accept; };
		return button;
	}

	// Fills and pulses with charge, shows the full effects, and fires and empties on a click.
	[Fact]
	public void ChargeButtonFillsThenFires() {
		SkillButtonCharge button = ChargeButton();
		Transform root = button.transform.Find("ImageRoot");
		// The button's own sprite is grey until the button is made active.
		Assert.Equal(Color.grey, button.GetComponent<UISprite>().color);

		// Maximum 100, starting charge 20.
		button.InitSkillData(100f, 20f, "Skill_Fire");
		button.ButtonActive(true);
		Assert.True(root.gameObject.activeSelf);
		Assert.Equal("Skill_Fire", _back.spriteName);
		Assert.Equal(Color.white, button.GetComponent<UISprite>().color);
		// At 20 of 100 a click does nothing.
		button.OnClick();
		// (20 + 50) / 100 gives a fill of 0.7.
		button.IncreaseChargePoint(50f);
		Assert.Equal(0.7f, _front.fillAmount, 3);
		// The gain makes the image root pulse: scale 3 after one frame, back to 1 two frames
		// later.
		Frames(1);
		Assert.Equal(3f, root.localScale.x);
		Frames(2);
		Assert.Equal(1f, root.localScale.x);
		Assert.Equal(0, _used);

		// 120 of 100 shows as full, and both full effects start.
		button.IncreaseChargePoint(50f);
		Assert.Equal(1f, _front.fillAmount);
		Assert.True(_fillMax.isPlaying && _loop.isPlaying);
		// A click when full calls OnUseSkill, empties the fill and turns the loop effect off.
		button.OnClick();
		Assert.Equal(1, _used);
		Assert.Equal(0f, _front.fillAmount);
		Assert.False(_loop.gameObject.activeSelf);
	}

	// Outside play a full button does not fire; a refused use keeps the charge.
	[Theory]
	[InlineData(TypeDef.EGameState.NONE, true, 0, 1f)]
	[InlineData(TypeDef.EGameState.ATB_CHARACTER_TURN, false, 1, 1f)]
	public void ChargeButtonFiresOnlyInPlay(TypeDef.EGameState state, bool accept, int used, float fill) {
		SkillButtonCharge button = ChargeButton();
		// Full from the start: charge 10 of 10.
		button.InitSkillData(10f, 10f, "Skill_Fire");
		GameScript.Instance.gameState = state;
		_accept = accept;
		// In NONE the callback is never called. In ATB_CHARACTER_TURN it is called once but
		// refuses. In both cases the fill stays 1.
		button.OnClick();
		Assert.Equal(used, _used);
		Assert.Equal(fill, _front.fillAmount);
	}

	// The full loop effect shows only while the button is active.
	[Fact]
	public void FullLoopEffectFollowsTheButtonState() {
		SkillButtonCharge button = ChargeButton();
		button.InitSkillData(10f, 10f, "Skill_Fire");
		// The button is full but not active, so the loop stays off until ButtonActive(true), and
		// the collider follows the same flag.
		Assert.False(_loop.gameObject.activeSelf);
		button.ButtonActive(true);
		Assert.True(_loop.isPlaying);
		Assert.True(button.GetComponent<BoxCollider>().enabled);
		button.ButtonActive(false);
		Assert.False(_loop.gameObject.activeSelf);
		Assert.False(button.GetComponent<BoxCollider>().enabled);
	}

	SkillButtonCoolTime CoolTimeButton(float coolTime, float current, bool clickable) {
		PlayScene();
		SkillButtonCoolTime button = MakeInactive<SkillButtonCoolTime>();
		button.gameObject.AddComponent<BoxCollider>();
		Set(button, "_iconFront", (_front = Make<UISprite>("Front", button.transform)).gameObject);
		Set(button, "_iconBack", (_back = Make<UISprite>("Back", button.transform)).gameObject);
		Set(button, "_notUsed", new GameObject("NotUsed"));
		Set(button, "_coolTimeLabel", Make<UILabel>("Label", button.transform));
		Set(button, "_fillMaxEffect", _fillMax = Effect("FillMax", button.transform));
		button.gameObject.SetActive(true);
		// InitSkillData runs after activation, and OnUseSkill is set after it.
		button.InitSkillData(coolTime, current, "Skill_Ice", clickable);
		button.OnUseSkill = () => { _used++; return _accept; };
		return button;
	}

	// Counts down once started (seconds rounded up, fill), is ready at zero, fires and starts over.
	[Fact]
	public void CoolTimeButtonCountsDownThenFires() {
		SkillButtonCoolTime button = CoolTimeButton(10f, 4f, true);
		UILabel label = button.transform.Find("Label").GetComponent<UILabel>();
		Assert.Equal("Skill_Ice", _back.spriteName);
		// 4 s left of 10 gives a fill of 1 - 4 / 10 = 0.6 and the label 4.
		Assert.Equal(0.6f, _front.fillAmount, 3);
		Assert.Equal("4", label.text);
		// Nothing counts down before StartCoolDown.
		Frames(5);
		Assert.Equal(4f, button.currentCoolTime);

		button.StartCoolDown();
		// After 1.5 s, 2.5 s are left: the label rounds up to 3 and the fill is 1 - 2.5 / 10 =
		// 0.75.
		Frames(15);
		Assert.Equal("3", label.text);
		Assert.Equal(0.75f, _front.fillAmount, 3);
		// A click while cooling is ignored.
		button.OnClick();
		// 2.6 s more passes the remaining 2.5 s, so the button is ready: full, label hidden, full
		// effect playing.
		Frames(26);
		Assert.Equal(0, _used);
		Assert.Equal(1f, _front.fillAmount);
		Assert.False(label.gameObject.activeSelf);
		Assert.True(_fillMax.isPlaying);

		// The click fires, restarts the cool time at 10, and resets the fill, label and effect.
		button.OnClick();
		Assert.Equal(1, _used);
		Assert.Equal(10f, button.currentCoolTime);
		Assert.Equal(0f, _front.fillAmount);
		Assert.True(label.gameObject.activeSelf);
		Assert.False(_fillMax.gameObject.activeSelf);
	}

	// An unclickable skill shows full and faded, without label or collider, and never counts.
	[Fact]
	public void UnclickableCoolTimeButtonStaysFaded() {
		SkillButtonCoolTime button = CoolTimeButton(10f, 4f, false);
		// StartCoolDown and UpdateSkillUsable(true) change none of this for a skill set up
		// unclickable.
		button.StartCoolDown();
		button.UpdateSkillUsable(true);
		Frames(5);
		Assert.Equal(1f, _front.fillAmount);
		Assert.Equal(0.6f, _front.alpha, 3);
		Assert.False(button.GetComponent<BoxCollider>().enabled);
		Assert.False(button.transform.Find("Label").gameObject.activeSelf);
		Assert.Equal(0f, button.currentCoolTime);
	}
}
