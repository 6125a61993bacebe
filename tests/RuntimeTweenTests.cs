/*
 * Exercises the runtime tweens. These are the position mover in single, repeating and
 * distance-limited runs, the scale tween on the unscaled clock, and the fade over sprites and
 * model materials. Each test builds its target in a fresh scene and steps frames of 0.1 s unless
 * told otherwise, so every expected value follows from speed times elapsed time.
 */
using UnityEngine;
using Xunit;

public class RuntimeTweenTests : SceneTest {
	// A mover plays when activated, from its local start to its local target at its speed per axis,
	// then reports the finish and deactivates itself.
	[Fact]
	public void MoverPlaysOnActivationAndDeactivatesAtItsTarget() {
		Transform layer = new GameObject("Layer").transform;
		// The layer sits at x 10, so the local start (1, 0) lands at world (11, 0) and the target
		// (4, 2) at (14, 2).
		layer.position = new Vector3(10f, 0f, 0f);
		RuntimeChangePosition mover = MakeInactive<RuntimeChangePosition>("Cloud", layer);
		Set(mover, "_changePosSpeed", new Vector2(2f, 1f));
		Set(mover, "_startPosition", new Vector2(1f, 0f));
		Set(mover, "_targetPosition", new Vector2(4f, 2f));
		Set(mover, "_applyStartPositon", true);
		Set(mover, "_playAutomatically", true);
		Set(mover, "_afterDeactive", true);
		int finished = 0;
		mover.OnMoveFinished += () => finished++;

		mover.gameObject.SetActive(true);
		Assert.Equal(new Vector2(11f, 0f), (Vector2)mover.transform.position);
		// After 1 s at (2, 1) per second the mover is at (13, 1). x reaches 14 at 1.5 s and y
		// reaches 2 at 2 s, so after 2.1 s both are done and the finish has fired once.
		Frames(10);
		Assert.Equal(13f, mover.transform.position.x, 3);
		Assert.Equal(1f, mover.transform.position.y, 3);
		Assert.True(mover.playing);
		Assert.Equal(0, finished);
		Frames(11);
		Assert.Equal(14f, mover.transform.position.x, 3);
		Assert.Equal(2f, mover.transform.position.y, 3);
		Assert.Equal(1, finished);
		Assert.False(mover.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MoverIsDestroyedOrKeptAfterPlay(bool destroy) {
		RuntimeChangePosition mover = Make<RuntimeChangePosition>();
		// x goes from 3 to 2 at 5 per second (0.2 s) and y from 0 to 1 at 1 per second (1 s), so
		// 1.1 s is enough to finish.
		mover.Play(new Vector2(5f, 1f), new Vector2(2f, 1f), new Vector2(3f, 0f), false, destroy);
		Frames(11);
		// Unity's equality reports a destroyed object as null.
		Assert.Equal(destroy, mover == null);
		if(!destroy) {
			Assert.Equal(new Vector3(2f, 1f, 0f), mover.transform.position);
			Assert.True(mover.gameObject.activeSelf);
		}
	}

	// A repeating move wraps back by its overshoot; once the repeat is stopped it ends at the target.
	[Fact]
	public void RepeatWrapsUntilStopped() {
		RuntimeChangePosition mover = Make<RuntimeChangePosition>();
		mover.InitPlayRepeat(Vector2.zero, new Vector2(10f, 0f), new Vector2(4f, 0f));
		// Asking for 12 on a 0 to 10 run overshoots by 2, so the mover starts at 2.
		mover.PlayRepeat(new Vector2(12f, 0f));
		Assert.Equal(2f, mover.transform.position.x, 3);
		// 2.2 s at 4 per second adds 8.8, reaching 10.8, which wraps to 0.8.
		Frames(22);
		Assert.Equal(0.8f, mover.transform.position.x, 3);
		mover.StopRepeat(false);
		// From 0.8 the target 10 is 9.2 away, which takes 2.3 s at 4 per second, well inside 3 s.
		Frames(30);
		Assert.Equal(10f, mover.transform.position.x, 3);
		Assert.False(mover.playing);
	}

	[Fact]
	public void RepeatWithADistanceStopsAfterIt() {
		RuntimeChangePosition mover = Make<RuntimeChangePosition>();
		mover.transform.position = new Vector3(8f, 0f, 0f);
		mover.InitPlayRepeat(Vector2.zero, new Vector2(10f, 0f), new Vector2(4f, 0f));
		// From 8, moving 6 passes 10 after 2 units and wraps to 0, ending at 4 after 1.5 s.
		mover.PlayRepeat(6f);
		Frames(20);
		Assert.Equal(4f, mover.transform.position.x, 3);
		Assert.False(mover.playing);
	}

	// Scaling runs on the unscaled clock.
	[Fact]
	public void ScalerReachesItsTargetInTheTimeEvenWhenTheGameIsPaused() {
		RuntimeChangeScale scaler = Make<RuntimeChangeScale>();
		Time.timeScale = 0f;
		// Scale goes from 1 to 3 over 0.5 s, so after 0.2 s it is 1 + 2 × 0.4 = 1.8. z stays 1.
		scaler.Play(1f, 3f, 0.5f);
		Frames(2);
		Assert.Equal(new Vector3(1.8f, 1.8f, 1f), scaler.transform.localScale);
		Assert.True(scaler.playing);
		Frames(3);
		Assert.Equal(new Vector3(3f, 3f, 1f), scaler.transform.localScale);
		Assert.False(scaler.playing);
		// No time: the target is set at once.
		scaler.Play(new Vector2(2f, 3f), 0f);
		Frames(1);
		Assert.Equal(new Vector3(2f, 3f, 1f), scaler.transform.localScale);
		Assert.False(scaler.playing);
	}

	tk2dSprite _sprite;
	UISprite _nguiSprite;
	Material _material;

	RuntimeTranslucent Fader(float speed = 1f, bool auto = false) {
		// Built inactive so its targets and speed are set before activation, which is when an
		// automatic fade starts.
		RuntimeTranslucent fader = MakeInactive<RuntimeTranslucent>();
		_sprite = Make<tk2dSprite>("Sprite", fader.transform);
		_nguiSprite = Make<UISprite>("Icon", fader.transform);
		MeshRenderer model = Make<MeshRenderer>("Model", fader.transform);
		// The model starts red with full alpha, so its material's alpha can be compared with the
		// sprites'.
		model.material.color = Color.red;
		_material = model.material;
		Set(fader, "_tk2dSprites", new tk2dBaseSprite[] { _sprite });
		Set(fader, "_nguiSprites", new UISprite[] { _nguiSprite });
		Set(fader, "_models", new GameObject[] { model.gameObject });
		Set(fader, "_translucentSpeed", speed);
		Set(fader, "_playAutomatically", auto);
		fader.gameObject.SetActive(true);
		return fader;
	}

	// A fade out acts on sprites and model materials, then deactivates; a destroying fade is final.
	[Fact]
	public void FadeOutReachesZeroThenDeactivates() {
		RuntimeTranslucent fader = Fader();

		// Speed 2 fades over 0.5 s. After 0.3 s alpha is 0.4 on all three kinds of target; after
		// 0.6 s it is 0 and the object is off.
		fader.TranslucentOut(false, true, 2f);
		Frames(3);
		Assert.Equal(0.4f, _sprite.color.a, 3);
		Assert.Equal(0.4f, _nguiSprite.alpha, 3);
		Assert.Equal(0.4f, _material.color.a, 3);
		Frames(3);
		Assert.Equal(0f, _sprite.color.a);
		Assert.False(fader.gameObject.activeSelf);

		fader.gameObject.SetActive(true);
		fader.TranslucentOut(true, false, 2f);
		// Neither the fade in nor the direct alpha set stops the destroying fade started just
		// before.
		fader.TranslucentIn(2f);
		fader.SetTranslucent(1f);
		Frames(6);
		Assert.True(fader == null);
	}

	// Played on activation, the sign of the speed picks the direction, fading over 1/|speed| seconds.
	[Theory]
	[InlineData(2f, 0f, 0.4f, 1f)]
	[InlineData(-2f, 1f, 0.6f, 0f)]
	public void AutomaticFadeRunsOverItsTime(float speed, float from, float between, float to) {
		// With speed 2 the alpha starts at 0 and is 0.4 after 0.2 s. With -2 it starts at 1 and is
		// 0.6. Both reach their end by 0.6 s.
		RuntimeTranslucent fader = Fader(speed, true);
		Assert.Equal(from, _nguiSprite.alpha);
		Frames(2);
		Assert.Equal(between, _nguiSprite.alpha, 3);
		Assert.True(fader.playing);
		Frames(4);
		Assert.Equal(to, _nguiSprite.alpha);
		Assert.False(fader.playing);
	}
}
