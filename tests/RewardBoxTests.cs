/*
 * Drives two reward boxes through a full pick. Prizes are set and both boxes are readied. A tap on
 * one box opens it while the other steps back, and then the other box's prize is shown and
 * removed. Each frame step advances the scene clock by a fixed delta, so each assertion checks the
 * state at a known time. A second test checks which icon and amount each cost code gives.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class RewardBoxTests : SceneTest {
	// A reward box under a UI root scaled 0.01: closed box (with collider), open box, and a prize root
	// that moves and scales, holding the item sprite, its grade mark and the cost label.
	static RewardBox Box(Transform root, float x) {
		// Built inactive so the private fields set below are in place before the box wakes; it is
		// activated only at the end.
		RewardBox box = MakeInactive<RewardBox>("Box", root);
		box.transform.localPosition = new Vector3(x, 0f, 0f);
		box.gameObject.AddComponent<RuntimeChangeScale>();
		box.gameObject.AddComponent<ObjectShake>();
		GameObject close = Make<UISprite>("Close", box.transform).gameObject;
		// The collider sits on the closed box, and the tests read its enabled flag to tell whether
		// the box takes taps.
		close.AddComponent<BoxCollider>();
		Set(box, "_closeBox", close);
		Set(box, "_openBox", Make<UISprite>("Open", box.transform).gameObject);
		GameObject prize = Make<RuntimeChangeScale>("Prize", box.transform).gameObject;
		prize.AddComponent<RuntimeChangePosition>();
		Set(box, "_rewardRoot", prize);
		Set(box, "_rewardItem", Make<UISprite>("Item", prize.transform));
		Set(box, "_rewardItemGradeMark", Make<UISprite>("Grade", prize.transform));
		Set(box, "_rewardItemCost", Make<UILabel>("Cost", prize.transform));
		box.gameObject.SetActive(true);
		return box;
	}

	static T Part<T>(RewardBox box, string name) where T : Component {
		// Searches inactive children too, since the open box and prize start hidden. Returns the
		// first match by name, or null, which would make Shown throw.
		foreach(T t in box.GetComponentsInChildren<T>(true)) {
			if(t.name == name) { return t; }
		}
		return null;
	}

	static IEnumerator Then(Coroutine c, System.Action action) {
		// Waits until the given coroutine finishes, then runs the action, so a test can record the
		// moment an opening ends.
		yield return c;
		action();
	}

	static bool Shown(RewardBox box, string name) { return Part<Transform>(box, name).gameObject.activeSelf; }

	[Fact]
	public void SelectedBox_ShakesFlashesOpensAndRaisesItsPrize_OtherBoxStepsBack() {
		UISprite white = Make<UISprite>("White");
		// The flash sprite starts fully transparent, so any alpha it shows later comes from the
		// tap.
		Set(white, "mColor", new Color(1f, 1f, 1f, 0f));
		ScreenFadeInOut fade = MakeInactive<ScreenFadeInOut>();
		Set(fade, "_whiteSprite", white);
		fade.gameObject.SetActive(true);
		GameUtil util = MakeInactive<GameUtil>();
		Set(util, "_uiLayerEffect", Make<UISprite>());
		Set(util, "_stageLayerEffect", Make<UISprite>());
		util.gameObject.SetActive(true);
		ParticleSystem effect = new GameObject("OpenEffect").AddComponent<ParticleSystem>();
		effect.gameObject.SetActive(false);
		Transform root = new GameObject("UIRoot").transform;
		// With the root scaled 0.01, the boxes at local x -200 and 200 sit at world x -2 and 2.
		root.localScale = new Vector3(0.01f, 0.01f, 1f);
		RewardBox a = Box(root, -200f), b = Box(root, 200f);
		Assert.True(Shown(a, "Close") && !Shown(a, "Open") && !Shown(a, "Prize"));
		// A fresh box ignores taps until SelectReady.
		Assert.False(Part<BoxCollider>(a, "Close").enabled);

		// The later prize replaces the earlier one.
		a.SetRewardCost("J5");
		a.SetRewardItem(DataManager.Instance.GetItemData("EQ_K002"));
		b.SetRewardItem(DataManager.Instance.GetItemData("EQ_K001"));
		b.SetRewardCost("G12500");
		Assert.Equal("Detail_Armor_01", Part<UISprite>(a, "Item").spriteName);
		Assert.Equal("Common_IconGrade2", Part<UISprite>(a, "Grade").spriteName);
		Assert.True(Shown(a, "Grade") && !Shown(a, "Cost"));
		Assert.Equal("Shop_Gold_04", Part<UISprite>(b, "Item").spriteName);
		Assert.Equal("12,500", Part<UILabel>(b, "Cost").text);
		Assert.True(!Shown(b, "Grade") && Shown(b, "Cost"));

		// The result screen waits on the opening; it resumes once the prize has arrived.
		float prizeYOnResume = -1f;
		RewardBox[] boxes = { a, b };
		foreach(RewardBox box in boxes) {
			box.SelectReady();
			// Both boxes share one handler. The chosen box runs SelectBox, whose coroutine is
			// watched through Then, and every other box gets NoSelectBoxScene.
			box.OnBoxSelect = chosen => {
				foreach(RewardBox other in boxes) {
					if(other == chosen) {
						Coroutine opening = other.SelectBox(effect, null);
						util.StartCoroutine(Then(opening, () => prizeYOnResume = Part<Transform>(other, "Prize").position.y));
					}
					else { other.NoSelectBoxScene(); }
				}
			};
		}
		Assert.True(Part<BoxCollider>(a, "Close").enabled);
		Assert.Equal(2, Part<UISprite>(a, "Close").depth);

		// The tap on box a: 0.5 s of shaking, a white flash, and the open box behind it.
		a.OnSelectReward();
		// The tap reaches the handler at once: both colliders are off and b's closed sprite drops
		// to depth 0 before any frame runs.
		Assert.False(Part<BoxCollider>(a, "Close").enabled);
		Assert.False(Part<BoxCollider>(b, "Close").enabled);
		Assert.Equal(0, Part<UISprite>(b, "Close").depth);
		// After 0.25 s box a is still shaking. After 0.5 s it is back in its place and box b has
		// scaled to 0.9, while a's closed sprite is still up.
		Frames(2, 0.125f);
		Assert.NotEqual(new Vector3(-200f, 0f, 0f), a.transform.localPosition);
		Frames(2, 0.125f);
		Assert.Equal(new Vector3(-200f, 0f, 0f), a.transform.localPosition);
		Assert.Equal(0.9f, b.transform.localScale.x, 3);
		Assert.True(Shown(a, "Close"));
		// At 0.625 s the box is open and the flash is above half alpha. The effect plays at the
		// box's world position, -200 × 0.01 = -2. The opening has not ended, so prizeYOnResume is
		// still -1.
		Frames(1, 0.125f);
		Assert.True(!Shown(a, "Close") && Shown(a, "Open") && Shown(a, "Prize"));
		Assert.True(white.alpha > 0.5f);
		Assert.True(effect.isPlaying);
		Assert.Equal(new Vector3(-2f, 0f, 0f), effect.transform.position);
		Assert.Equal(new Vector3(-2f, 0f, 0f), Part<Transform>(a, "Prize").position);
		Assert.Equal(-1f, prizeYOnResume);

		// By 1.25 s the flash is gone and the prize has risen to world y 0.3 at full scale, the
		// same y recorded when the opening ended.
		Frames(5, 0.125f);
		Assert.Equal(0f, white.alpha);
		Assert.Equal(-2f, Part<Transform>(a, "Prize").position.x, 4);
		Assert.Equal(0.3f, Part<Transform>(a, "Prize").position.y, 4);
		Assert.Equal(1f, Part<Transform>(a, "Prize").localScale.x, 4);
		Assert.Equal(0.3f, prizeYOnResume, 4);

		// The other box shows its prize for 1.5 s, then shrinks it away.
		b.ShowItem();
		Assert.True(Shown(b, "Prize"));
		Frames(13, 0.125f);
		Assert.True(Shown(b, "Prize"));
		Frames(4, 0.125f);
		Assert.False(Shown(b, "Prize"));

		// A reused box starts closed and unclickable again.
		a.gameObject.SetActive(false);
		a.gameObject.SetActive(true);
		Assert.True(Shown(a, "Close") && !Shown(a, "Open") && !Shown(a, "Prize"));
		Assert.False(Part<BoxCollider>(a, "Close").enabled);
	}

	[Theory]
	[InlineData("C30", "Shop_CashIcon_04", "30")]
	[InlineData("J1500", "Shop_Jewel_04", "1,500")]
	[InlineData("P990", "Detail_Sword_01", "990")]
	public void CostPrize_ShowsCurrencyIconAndAmount(string cost, string sprite, string amount) {
		RewardBox box = Box(new GameObject().transform, 0f);
		// The item is set before the cost, so the cost's icon replaces the item sprite.
		box.SetRewardItem(DataManager.Instance.GetItemData("EQ_K001"));
		// In these cases the leading letter picks the icon, and the digits become the label with
		// thousands separators.
		box.SetRewardCost(cost);
		Assert.Equal(sprite, Part<UISprite>(box, "Item").spriteName);
		Assert.Equal(amount, Part<UILabel>(box, "Cost").text);
	}
}
