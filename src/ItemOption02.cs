/*
 * Heals the character by value2 every value1 seconds of UpdateOption time. Subtracting the period
 * instead of zeroing keeps the leftover, so 1.2 seconds with a 1 second period leaves 0.2 toward
 * the next heal.
 */
using UnityEngine;

public class ItemOption02 : ItemOptionBase {
	
	private float _currentCheckTime = 0f;
	private float _healCheckTime = 0f;
	private float _healValue = 0;

	public override void InitItemOption(TypeDef.ItemOptionData optionData) {
		base.InitItemOption(optionData);
		
		_currentCheckTime = 0f;
		_healCheckTime = optionData.value1;
		_healValue = optionData.value2;
	}
	
	public override void ResetItemOption() {
		_currentCheckTime = 0f;
	}
	
	protected override void UpdateOption() {
		_currentCheckTime += Time.deltaTime;
		
		if(_currentCheckTime >= _healCheckTime) {
			_currentCheckTime -= _healCheckTime;

			_character.Heal(_healValue);

			OptionActivation();
		}
	}
}
