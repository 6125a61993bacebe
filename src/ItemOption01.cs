/*
 * Heals the character each time enough qualifying note results have been counted. InitItemOption
 * reads the threshold count and continuous flag, converts the active type to a note result bound,
 * fixes the heal amount from maxHP at that moment and subscribes OptionCheck to KeyNoteManager's
 * result event. Example: a count of 3, value1 of 10 and maxHP of 200 heal 20 on every third
 * qualifying result.
 */
using UnityEngine;

public class ItemOption01 : ItemOptionBase {

	private int _currentCount = 0;
	private int _checkCount = 0;
	private bool _checkContinuous = false;

	private float _healValue = 0f;
	
	private TypeDef.ENoteResult _checkResult = TypeDef.ENoteResult.MAX;

	public override int optionDecisionCount { get { return _currentCount; } }

	public override void InitItemOption(TypeDef.ItemOptionData optionData) {
		base.InitItemOption(optionData);
		
		_currentCount = 0;
		_checkCount = optionData.activeTypeCount;
		_checkContinuous = optionData.activeTypecontinuous;

		_healValue = _character.maxHP * (optionData.value1 / 100f);

		switch(optionData.optionActiveType) {
		case TypeDef.EItemOptionActive.PERFECT:
			_checkResult = TypeDef.ENoteResult.PERFECT;
			break;
		case TypeDef.EItemOptionActive.GREAT:
			_checkResult = TypeDef.ENoteResult.GREAT;
			break;
		case TypeDef.EItemOptionActive.GOOD:
			_checkResult = TypeDef.ENoteResult.GOOD;
			break;
		case TypeDef.EItemOptionActive.AUTO:
			_checkResult = TypeDef.ENoteResult.AUTO;
			break;
		case TypeDef.EItemOptionActive.MISS:
			_checkResult = TypeDef.ENoteResult.MISS;
			break;
		}

		KeyNoteManager.Instance.OnCheckedNoteResult += OptionCheck;
	}
	
	public override void ResetItemOption() {
		_currentCount = 0;
		GameUIScript.Instance.UpdateOptionCount();
	}
	
	private void OptionCheck(TypeDef.ENoteResult noteResult) {
		// Results at or below the bound in enum order qualify. An unmapped active type leaves MAX,
		// so every result below MAX counts. Subtracting the threshold keeps any excess.
		if(noteResult <= _checkResult) {
			++_currentCount;

			if(_currentCount >= _checkCount) {
				_currentCount -= _checkCount;

				_character.Heal(_healValue);
				
				OptionActivation();
			}
		}
		else {
			if(_checkContinuous) {
				_currentCount = 0;
			}
		}

		GameUIScript.Instance.UpdateOptionCount();
	}
}
