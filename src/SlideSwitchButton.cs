/*
 * Drives a two-state slide switch: the flag picks the base sprite, tween direction, label string
 * and which callback fires, and ApplySwitchState applies all of them together. InitSwitch must run
 * first to store the callbacks and load the two sounds that OnDestroy unloads. Clicks toggle with
 * sound, while InitSwitch and UpdateSwitch set the state silently.
 */
using UnityEngine;

public class SlideSwitchButton : MonoBehaviour
{
	[SerializeField]
	private UISprite _switchBase = null;

    [SerializeField]
    private TweenPosition _switchPoint = null;

    [SerializeField]
    private DRARINORLocalization _stateString = null;

    [SerializeField]
    private AudioClip _onSound = null;

    [SerializeField]
    private AudioClip _offSound = null;

	[SerializeField]
	private string _onStringID = null;

	[SerializeField]
	private string _offStringID = null;

	private EventDelegate.Callback _onCallback = null;
	private EventDelegate.Callback _offCallback = null;

	private bool _switchOn = true;

	private void OnDestroy()
	{
		AudioManager.Instance.AndroidUnloadSound(_onSound, _offSound);
	}

    public void InitSwitch(bool switchOn, EventDelegate.Callback onCallback, EventDelegate.Callback offCallback)
    {
        _switchOn = switchOn;
        _onCallback = onCallback;
        _offCallback = offCallback;

		_switchPoint.enabled = false;

        ApplySwitchState(false);
        AudioManager.Instance.AndroidLoadSound(_onSound, _offSound);
    }

	public void UpdateSwitch(bool switchOn)
	{
		// Re-applies only on an actual change, so the callback is not fired again for an unchanged
		// state.
		if (_switchOn != switchOn)
		{
			_switchOn = switchOn;
			ApplySwitchState(false);
		}
	}

    public void OnSwitchClick()
    {
        _switchOn = !_switchOn;
		ApplySwitchState(true);
    }

	private void ApplySwitchState(bool playAnimation)
	{
		if (_switchOn)
		{
			_switchBase.spriteName = "Scroll_Bar";
			_switchPoint.PlayForward();

			// A click plays the on sound, while a silent apply places the knob directly at the
			// tween's end position.
			if (playAnimation)
				AudioManager.Instance.Play(_onSound);
			else
				_switchPoint.transform.localPosition = _switchPoint.to;

			// An empty string ID hides the label instead of leaving old text visible.
			if (!string.IsNullOrEmpty(_onStringID))
			{
				_stateString.gameObject.SetActive(true);
				_stateString.ChangeStringID(_onStringID, null, null);
			}
			else
			{
				_stateString.gameObject.SetActive(false);
			}

			// Callbacks run on every apply, including the one inside InitSwitch.
			if (_onCallback != null)
				_onCallback();
		}
		else
		{
			_switchBase.spriteName = "Scroll_Bar_Hide";
			_switchPoint.PlayReverse();

			if (playAnimation)
				AudioManager.Instance.Play(_offSound);
			else
				_switchPoint.transform.localPosition = _switchPoint.from;

			// As in the on branch, an empty off string ID hides the label.
			if (!string.IsNullOrEmpty(_offStringID))
			{
				_stateString.gameObject.SetActive(true);
				_stateString.ChangeStringID(_offStringID, null, null);
			}
			else
			{
				_stateString.gameObject.SetActive(false);
			}

			if (_offCallback != null)
				_offCallback();
		}
	}

}
