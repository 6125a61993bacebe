// Stand-in for NGUI: UIButtonColor, UIButton.
using UnityEngine;

// Tints the widget of tweenTarget (this GameObject when none) by button state.
public class UIButtonColor : MonoBehaviour {
	public enum State {
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	[SerializeField] GameObject tweenTarget;
	[SerializeField] Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	[SerializeField] Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	[SerializeField] Color disabledColor = Color.grey;

	UIWidget mWidget;
	Color mDefaultColor;
	bool mInitDone = false;

	// The widget's colour at the first call is its Normal colour. The stand-in has no colour fade,
	// so the tint is applied at once whatever `immediate` says.
	public void SetState(State state, bool immediate) {
		if (!mInitDone) {
			mInitDone = true;
			mWidget = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
			if (mWidget != null) mDefaultColor = mWidget.color;
		}
		if (mWidget == null) return;

		switch (state) {
			case State.Hover: mWidget.color = hover; break;
			case State.Pressed: mWidget.color = pressed; break;
			case State.Disabled: mWidget.color = disabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}

public class UIButton : UIButtonColor {
}
