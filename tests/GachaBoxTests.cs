using UnityEngine;
using Xunit;
using TypeDef;

public class GachaBoxTests : SceneTest {
	[Theory]
	[InlineData(EProductType.GOLD_GACHA, "Shop_Box_Gold", "Common_ShopBoxOpen_Gold", 1)]
	[InlineData(EProductType.JEWEL_GACHA, "Shop_Box_Jewel", "Common_ShopBoxOpen_Jewel", 2)]
	[InlineData(EProductType.CASH_GACHA, "Shop_Box_Cash", "Common_ShopBoxOpen_Cash", 3)]
	public void ShowBuyBox_ShakesThenOpensTheProductsBox(EProductType product, string closed, string opened, int decorations) {
		// A hidden gacha popup: closed and open box sprites, an open effect and three decorations
		// (all left on, as after a pricier box).
		GachaBox box = MakeInactive<GachaBox>();
		UISprite closeBox = Make<UISprite>("Close", box.transform);
		UISprite openBox = Make<UISprite>("Open", box.transform);
		ParticleSystem effect = new GameObject("Effect").AddComponent<ParticleSystem>();
		effect.transform.parent = box.transform;
		UISprite[] decos = { Make<UISprite>("D", box.transform), Make<UISprite>("D", box.transform), Make<UISprite>("D", box.transform) };
		Set(box, "_closeBox", closeBox);
		Set(box, "_openBox", openBox);
		Set(box, "_openEffect", effect);
		Set(box, "_decoImage", decos);
		Set(box, "_animationTime", 0.45f);
		box.InitUI();
		Assert.False(effect.gameObject.activeSelf);

		box.ShowBuyBox(product);
		Assert.True(box.gameObject.activeSelf);
		Assert.Equal(closed, closeBox.spriteName);
		Assert.Equal(opened, openBox.spriteName);
		Assert.True(closeBox.gameObject.activeSelf);
		Assert.False(openBox.gameObject.activeSelf);
		Assert.Equal(10f, closeBox.transform.localEulerAngles.z, 3);
		Assert.Equal(new PopupUIBase[] { box }, PlayInfomation.Instance.popupUIList);

		// The shake swings ±10 degrees once a frame for 0.45 s, comes back to rest, and the box opens 0.2 s later.
		Frames(1);
		Assert.Equal(350f, closeBox.transform.localEulerAngles.z, 3);
		Frames(4);
		Assert.Equal(0f, closeBox.transform.localEulerAngles.z % 360f, 3);
		Frames(1);
		Assert.True(closeBox.gameObject.activeSelf);
		Frames(2);
		Assert.False(closeBox.gameObject.activeSelf);
		Assert.True(openBox.gameObject.activeSelf);
		Assert.True(effect.isPlaying);
		for(int i = 0; i < decos.Length; i++) {
			Assert.Equal(i < decorations, decos[i].gameObject.activeSelf);
		}

		// After the wait time (1 s) the popup closes itself.
		Frames(10);
		Assert.False(effect.gameObject.activeSelf);
		Assert.False(box.gameObject.activeSelf);
		Assert.Empty(PlayInfomation.Instance.popupUIList);
	}
}
