using UnityEngine;

/// <summary>
/// Shows its tooltip with the set title and text while the widget is pressed.
/// </summary>
public class ToolTipEvent : MonoBehaviour {

	public enum EventType {
		DUNGEON_REWARD_EQUIP1,
		DUNGEON_REWARD_EQUIP2,
	}

	[SerializeField] private GameObject _toolTip;
	[SerializeField] private UILabel _titleLabel;
	[SerializeField] private UILabel _textLabel;

	public void SetString(string title, string description) {
		_titleLabel.text = title;
		_textLabel.text = description;
	}

	// NGUI press message.
	void OnPress(bool isPressed) {
		_toolTip.SetActive(isPressed);
	}
}
