/*
 * Checks sprite and label localization through DRARINORLocalization, with the language taken from
 * PlayInfomation and per-language atlases held by a TopmostUI. BuildTopmostUI wires a popup
 * dialogue and three atlases, ordered EN, ES and PT, before activating it. Localized gives a
 * sprite its starting name, attaches the component with a string id and only then activates the
 * widget.
 */
using UnityEngine;
using Xunit;

public class LocalizationTests : SceneTest {
	UIAtlas[] _atlas;

	void BuildTopmostUI() {
		var top = MakeInactive<TopmostUI>();
		var dialog = MakeInactive<PopUpDialogue>("Dialog", top.transform);
		Set(dialog, "_content", Make<UILabel>("Content", dialog.transform));
		Set(top, "_popUpDialogue", dialog);
		// The atlas order follows the languages, so PT selects index 2.
		Set(top, "_languageAtlas", _atlas = new[] { Make<UIAtlas>("EN"), Make<UIAtlas>("ES"), Make<UIAtlas>("PT") });
		top.gameObject.SetActive(true);
	}

	static T Localized<T>(string stringID) where T : UIWidget {
		var widget = MakeInactive<T>();
		var sprite = widget as UISprite;
		if(sprite != null) sprite.spriteName = "Title_Logo_EN";
		Set(widget.gameObject.AddComponent<DRARINORLocalization>(), "_stringID", stringID);
		widget.gameObject.SetActive(true);
		return widget;
	}

	[Fact]
	public void LanguageChange_SwapsSpriteSuffixAtlasAndLabelText() {
		BuildTopmostUI();
		var sprite = Localized<UISprite>(null);
		// The id has surrounding spaces and still resolves to "OK".
		var label = Localized<UILabel>(" 125 ");
		Frames(1);
		Assert.Equal("Title_Logo_EN", sprite.spriteName);
		Assert.Same(_atlas[0], sprite.atlas);
		Assert.Equal("OK", label.text);

		PlayInfomation.Instance.languageType = TypeDef.ELanguageType.PT;
		Frames(1);
		Assert.Equal("Title_Logo_PT", sprite.spriteName);
		Assert.Same(_atlas[2], sprite.atlas);
		Assert.Equal("Confirmar", label.text);
	}

	// A label with no serialized id is found when an id is given; a sprite name's own suffix gives way to the current language.
	[Fact]
	public void ChangeStringIDAndSprite_FollowTheCurrentLanguage() {
		BuildTopmostUI();
		PlayInfomation.Instance.languageType = TypeDef.ELanguageType.ES;
		var label = Localized<UILabel>(null);
		// The given prefix and suffix wrap the looked-up text, giving "[Sí]" under ES.
		label.GetComponent<DRARINORLocalization>().ChangeStringID(" Btn_Text115 ", "[", "]");
		Assert.Equal("[Sí]", label.text);
		var sprite = Localized<UISprite>(null);
		// The name's own PT suffix is replaced by the current language, ES.
		sprite.GetComponent<DRARINORLocalization>().ChangeSprite("Icon_Gold_PT");
		Assert.Equal("Icon_Gold_ES", sprite.spriteName);

		// A language change is picked up on the next frame by the label and the sprite alike.
		PlayInfomation.Instance.languageType = TypeDef.ELanguageType.PT;
		Frames(1);
		Assert.Equal("[Sim]", label.text);
		Assert.Equal("Icon_Gold_PT", sprite.spriteName);
	}
}
