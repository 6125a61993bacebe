/*
 * Counts qualifying note results the same way as ItemOption01, but each full count triggers a dash
 * of value1 steps instead of a heal: ReactionEscape with the step on ESCAPE stages, and
 * ReactionChase with the step negated on CHASE stages. The count exposed through
 * optionDecisionCount is refreshed on the game UI after every result.
 */
using UnityEngine;

public class ItemOption03 : ItemOptionBase {
	
	private int _currentCount = 0;
	private int _checkCount = 0;
	private bool _checkContinuous = false;
	
	private float _dashStep = 0f;
	
	private TypeDef.ENoteResult _checkResult = TypeDef.ENoteResult.MAX;
	
	public override int optionDecisionCount { get { return _currentCount; } }

	public override void InitItemOption(TypeDef.ItemOptionData optionData) {
		base.InitItemOption(optionData);
		
		_currentCount = 0;
		_checkCount = optionData.activeTypeCount;
		_checkContinuous = optionData.activeTypecontinuous;
		
		_dashStep = optionData.value1;
		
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
		if(noteResult <= _checkResult) {
			++_currentCount;
			
			// On other stage types, a full count is still consumed, with no reaction and no
			// OptionActivation.
			if(_currentCount >= _checkCount) {
				_currentCount -= _checkCount;

				if(SingletonBase<PlayInfomation>.Instance.selectedStageData.stageType == TypeDef.EStagePlayType.ESCAPE) {
					GameScript.Instance.ReactionEscape(_dashStep);
					OptionActivation();
				}
				else if(SingletonBase<PlayInfomation>.Instance.selectedStageData.stageType == TypeDef.EStagePlayType.CHASE) {
					GameScript.Instance.ReactionChase(-_dashStep);
					OptionActivation();
				}
			}
		}
		else {
			// With the continuous flag, any non-qualifying result restarts the count from zero;
			// without it, the count keeps its progress.
			if(_checkContinuous) {
				_currentCount = 0;
			}
		}

		GameUIScript.Instance.UpdateOptionCount();
	}
}
