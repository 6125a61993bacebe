using UnityEngine;
using Xunit;

public class GameUtilTests : SceneTest {
	GameObject _runtimeRoot;
	Camera _gameCamera;
	tk2dCamera _uiCamera;
	UISprite _uiLayer, _stageLayer;
	CharacterBase _character;

	// A zooming, shaking game camera at home in the screen centre, a UI camera, the overlays, the player.
	GameUtil Util() {
		GameSetting gs = MakeInactive<GameSetting>();
		_runtimeRoot = new GameObject("RuntimeRoot");
		Set(gs, "_runtimeGORoot", _runtimeRoot);
		gs.gameObject.SetActive(true);
		_gameCamera = Make<Camera>("Camera_1");
		_gameCamera.transform.position = new Vector3(6.4f, 3.6f, 0f);
		_gameCamera.gameObject.AddComponent<tk2dCamera>();
		_gameCamera.gameObject.AddComponent<ObjectShake>();
		_uiCamera = Make<Camera>("Camera_UI").gameObject.AddComponent<tk2dCamera>();
		_uiLayer = Make<UISprite>("UILayerEffect");
		_stageLayer = Make<UISprite>("StageLayerEffect");
		_character = Make<CharacterBase>();
		PlayerCharacter player = MakeInactive<PlayerCharacter>();
		Set(player, "_character", _character);
		player.gameObject.SetActive(true);

		GameUtil util = MakeInactive<GameUtil>();
		Set(util, "_gameCameras", new Camera[] { _gameCamera, _uiCamera.GetComponent<Camera>() });
		Set(util, "_uiLayerEffect", _uiLayer);
		Set(util, "_stageLayerEffect", _stageLayer);
		Set(util, "_baseEmptyObject", MakePrefab<tk2dSprite>("Empty").gameObject);
		util.gameObject.SetActive(true);
		Frames(1, 0.05f);
		return util;
	}

	// Spawns go under the runtime root (or the parent) and die with GameUtil; a one-shot effect
	// animation hides when it ends; a shake puts the camera back.
	[Fact]
	public void SpawnsAreTrackedAndEffectsEnd() {
		GameUtil util = Util();
		tk2dSprite prefab = MakePrefab<tk2dSprite>("Deco");
		prefab.transform.position = new Vector3(3f, 1f, 0f);
		GameObject parent = new GameObject("Parent");

		GameObject deco = GameUtil.SafeInstantiate(prefab.gameObject, false);
		tk2dSprite child = GameUtil.SafeInstantiate(prefab, true, parent);
		GameObject empty = GameUtil.EmptyGameObjectInstantiate(true);
		Assert.Same(_runtimeRoot.transform, deco.transform.parent);
		Assert.False(deco.activeSelf);
		Assert.Same(parent.transform, child.transform.parent);
		Assert.Equal(new Vector3(3f, 1f, 0f), child.transform.position);
		Assert.Equal(Vector3.zero, empty.transform.position);

		tk2dSpriteAnimator anim = MakeInactive<tk2dSpriteAnimator>("Hit");
		Set(anim, "_clips", new[] { new tk2dSpriteAnimationClip { name = "Hit", fps = 10f, frameCount = 3, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once } });
		util.AnimEndDeactive(anim, "Hit");
		util.CameraShake(2);
		Frames(2, 0.05f);
		Assert.True(anim.gameObject.activeSelf);
		Assert.NotEqual(new Vector3(6.4f, 3.6f, 0f), _gameCamera.transform.position);
		Frames(3);
		Assert.False(anim.gameObject.activeSelf);
		Assert.Equal(new Vector3(6.4f, 3.6f, 0f), _gameCamera.transform.position);

		Object.Destroy(util.gameObject);
		Frames(1);
		Assert.True(deco == null && child == null && empty == null);
		Assert.True(parent != null);
	}

	// Overlapping plays of one particle system are counted: it stops and hides when the last one ends.
	[Fact]
	public void ParticleStopsWhenTheLastPlayEnds() {
		GameUtil util = Util();
		ParticleSystem particle = MakeInactive<ParticleSystem>("Fx");
		Set(particle, "duration", 1f);

		util.PlayParticleEndDeactive(particle);
		util.PlayParticleEndDeactive(particle, 0.5f);
		Assert.True(particle.isPlaying);
		Frames(14);
		Assert.True(particle.gameObject.activeSelf && particle.isPlaying);
		Frames(6);
		Assert.False(particle.gameObject.activeSelf || particle.isPlaying);
	}

	// The zoomed view is kept inside the home view; a zero target zooms on home; the reset puts it back.
	[Theory]
	[InlineData(1f, 1f, 3.2f, 1.8f)]
	[InlineData(12f, 7f, 9.6f, 5.4f)]
	[InlineData(0f, 0f, 6.4f, 3.6f)]
	public void ZoomKeepsTheViewOnTheStage(float targetX, float targetY, float viewX, float viewY) {
		GameUtil util = Util();
		tk2dCamera zoom = _gameCamera.GetComponent<tk2dCamera>();

		util.CameraZoom(new Vector2(targetX, targetY), 2f, 4f);
		Frames(1, 0.125f);
		Assert.Equal(1.7f, zoom.ZoomFactor, 3); // first step at once, with the last frame's time
		Frames(2, 0.125f);
		Assert.Equal(2f, zoom.ZoomFactor);
		Assert.Equal(viewX, zoom.transform.position.x, 3);
		Assert.Equal(viewY, zoom.transform.position.y, 3);
		Assert.Equal(1f, _uiCamera.ZoomFactor);

		util.ResetCameraZoom();
		Assert.Equal(1f, zoom.ZoomFactor);
		Assert.Equal(new Vector2(6.4f, 3.6f), (Vector2)zoom.transform.position);
	}

	// count pulses up to alpha 0.5 and back; a new warning meanwhile keeps the larger count.
	[Fact]
	public void WarningPulsesItsCount() {
		GameUtil util = Util();
		util.WarningScreen(2, Color.red);
		int peaks = 0;
		for(int frame = 0; frame < 60 && _uiLayer.gameObject.activeSelf; frame++) {
			if(frame == 12) { util.WarningScreen(3, Color.red); }
			Frames(1, 0.05f);
			if(Mathf.Approximately(_uiLayer.alpha, 0.5f)) { peaks++; }
			Assert.Equal(1f, _uiLayer.color.r);
		}
		Assert.Equal(4, peaks);
		Assert.False(_uiLayer.gameObject.activeSelf);
	}

	// Fades in with the character in front, is not recoloured by the emergency pulse, fades out from its
	// alpha and puts the character back.
	[Fact]
	public void BlackScreenFadesOnAndOff() {
		GameUtil util = Util();
		util.ScreenBlackEffectOn(EScreenEffectLayer.STAGE_LAYER, 0.6f, true, true);
		Assert.Equal(LayerMask.NameToLayer("DRARINOR_UIForward"), _character.gameObject.layer);
		Frames(3);
		Assert.Equal(0.35f, _stageLayer.alpha, 3);
		util.EmergencyScreenOn();
		Frames(5);
		Assert.Equal(new Color(0f, 0f, 0f, 0.6f), _stageLayer.color);

		util.ScreenBlackEffectOff(EScreenEffectLayer.STAGE_LAYER, true);
		Frames(7);
		Assert.False(_stageLayer.gameObject.activeSelf);
		Assert.Equal(LayerMask.NameToLayer("DRARINOR_Unit"), _character.gameObject.layer);
		Frames(2);
		Assert.True(_stageLayer.gameObject.activeSelf);
		Assert.Equal(Color.red.r, _stageLayer.color.r);
		util.EmergencyScreenOff();
		Frames(20);
		Assert.False(_stageLayer.gameObject.activeSelf);
	}

	// Without a fade: set and removed at once, and a later warning shows red again.
	[Fact]
	public void BlackScreenWithoutFade() {
		GameUtil util = Util();
		util.ScreenBlackEffectOn(EScreenEffectLayer.UI_LAYER, 0.6f, false, false);
		Assert.Equal(new Color(0f, 0f, 0f, 0.6f), _uiLayer.color);
		util.ScreenBlackEffectOff(EScreenEffectLayer.UI_LAYER, false);
		Assert.False(_uiLayer.gameObject.activeSelf);

		util.WarningScreen(1, Color.red);
		Frames(1, 0.05f);
		Assert.Equal(new Color(1f, 0f, 0f, 0.2f), _uiLayer.color);
	}
}
