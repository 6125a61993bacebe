// Stand-in for NGUI: UITweener, TweenScale, TweenPosition, UIPlayTween.
using UnityEngine;

// Moves its factor 0 -> 1 (forward) or 1 -> 0 (reverse) over `duration` seconds in Update, applies
// it, and disables itself at the end. Like NGUI, an enabled tween plays on its own.
public abstract class UITweener : MonoBehaviour {
	[SerializeField] float duration = 1f;

	float mFactor = 0f;
	float mDirection = 1f;

	void Update() {
		mFactor = Mathf.Clamp01(mFactor + mDirection * (duration > 0f ? Time.deltaTime / duration : 1f));
		OnUpdate(mFactor);
		if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f)) enabled = false;
	}

	// Plays on from the current factor.
	public void PlayForward() {
		mDirection = 1f;
		enabled = true;
	}

	public void PlayReverse() {
		mDirection = -1f;
		enabled = true;
	}

	// Back to the start of the current direction, applied at once.
	public void ResetToBeginning() {
		mFactor = (mDirection < 0f) ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

// Tweens its transform's localScale.
public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

// Tweens its transform's localPosition.
public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

// Plays the tweens on tweenTarget (this GameObject when none); children are not included.
public class UIPlayTween : MonoBehaviour {
	[SerializeField] GameObject tweenTarget;

	public void Play(bool forward) {
		GameObject go = (tweenTarget != null) ? tweenTarget : gameObject;
		UITweener[] tweens = go.GetComponentsInChildren<UITweener>(true);
		for (int i = 0; i < tweens.Length; ++i) {
			if (tweens[i].gameObject != go) continue;
			if (forward) tweens[i].PlayForward();
			else tweens[i].PlayReverse();
		}
	}
}
