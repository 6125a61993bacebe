/*
 * Counts judged notes that meet a threshold result and, once enough are counted, makes the
 * character ignore a set number of damaging hits. KeyNoteManager reports each note result to
 * OptionCheck. On activation, CharacterDamaged hooks pre-damage and zeroes damage while charges
 * remain. ChangeScale enlarges the character to show the state, shrinks it partway at half the
 * charges and restores it at zero. ResetItemOption restores the scale, clears counts and unhooks
 * damage.
 */
using UnityEngine;
using System.Collections;

public class ItemOption07 : ItemOptionBase {

	int _currentCount;
	int _checkCount;
	bool _checkContinuous;
	/// <summary>
	/// Stays MAX when the option's active type matches none of the switch cases.
	/// </summary>
	TypeDef.ENoteResult _checkResult = TypeDef.ENoteResult.MAX;
	int _invincibleMaxCount;
	int _invincibleCurCount;
	Vector3 _charOriginScale = Vector3.one;

	/// <summary>
	/// Reports progress toward the next activation, where the base class reports -1.
	/// </summary>
	public override int optionDecisionCount
	{
		get {return _currentCount;}
	}

	public override void InitItemOption (TypeDef.ItemOptionData optionData)
	{
		base.InitItemOption (optionData);
		_currentCount = 0;
		_checkCount = optionData.activeTypeCount;
		_checkContinuous = optionData.activeTypecontinuous;
		_invincibleMaxCount = optionData.value1;
		_invincibleCurCount = 0;
		switch (optionData.optionActiveType) {
		case TypeDef.EItemOptionActive.PERFECT :
			_checkResult = TypeDef.ENoteResult.PERFECT;
			break;
		case TypeDef.EItemOptionActive.GREAT :
			_checkResult = TypeDef.ENoteResult.GREAT;
			break;
		case TypeDef.EItemOptionActive.GOOD :
			_checkResult = TypeDef.ENoteResult.GOOD;
			break;
		case TypeDef.EItemOptionActive.AUTO :
			_checkResult = TypeDef.ENoteResult.AUTO;
			break;
		case TypeDef.EItemOptionActive.MISS :
			_checkResult = TypeDef.ENoteResult.MISS;
			break;
		}
		_charOriginScale = _character.unitTransform.localScale;
		KeyNoteManager.Instance.OnCheckedNoteResult += OptionCheck;
	}

	public override void ResetItemOption ()
	{
		base.StopAllCoroutines ();
		_currentCount = 0;
		_invincibleCurCount = 0;
		_character.OnPreCharacterDamage -= CharacterDamaged;
		_character.unitTransform.localScale = _charOriginScale;
		GameUIScript.Instance.UpdateOptionCount ();
	}

	void OptionCheck(TypeDef.ENoteResult noteResult)
	{
		// Counting pauses while charges remain, so notes hit during invincibility don't build
		// toward the next activation.
		if(_invincibleCurCount==0)
		{
			// Counts any result whose enum value is not above the threshold result's.
			if (noteResult <= _checkResult) {
				_currentCount++;
				if (_currentCount >= _checkCount) {
					// With checkCount 5, the fifth counted note brings the count back to 0 and
					// grants value1 charges.
					_currentCount -= _checkCount;
					_invincibleCurCount = _invincibleMaxCount;
					_character.OnPreCharacterDamage += CharacterDamaged;
					OptionActivation ();
					// The named coroutine is stopped before restarting, so only one tween drives
					// the scale at a time.
					base.StopCoroutine ("ChangeScale");
					base.StartCoroutine ("ChangeScale", 2f);
				}
			}
			else if(_checkContinuous)
			{
				// In continuous mode, a result that doesn't qualify breaks the streak; otherwise,
				// progress is kept.
				_currentCount = 0;
			}
			GameUIScript.Instance.UpdateOptionCount ();
		}
	}

	void CharacterDamaged(ref float damage)
	{
		// Only positive damage uses a charge. With value1 4, the second hit leaves 2 (at or below
		// half), so the scale eases to 1.5x. The fourth hit leaves 0, restoring 1x and unhooking.
		if(damage>0f && _invincibleCurCount>0)
		{
			damage = 0f; _invincibleCurCount--;
			if(_invincibleCurCount <= 0)
			{
				_character.OnPreCharacterDamage -= CharacterDamaged;
				base.StopCoroutine ("ChangeScale");
				base.StartCoroutine ("ChangeScale", 1f);
			}
			else if(_invincibleCurCount <= _invincibleMaxCount/2)
			{
				base.StopCoroutine ("ChangeScale");
				base.StartCoroutine ("ChangeScale", 1.5f);
			}
		}
	}

	IEnumerator ChangeScale(float Rate)
	{
		Vector3 currScale = _character.unitTransform.localScale;
		Vector3 destScale = _charOriginScale * Rate;
		// Speed is 1.5 times the x gap per second, so each tween takes about two thirds of a
		// second whatever the distance. A zero gap skips the loop.
		float speed = (destScale.x - currScale.x)*1.5f;
		while(speed != 0f)
		{
			currScale += Vector3.one * (speed*Time.smoothDeltaTime);
			// Clamps to the target once it would overshoot, which also ends the loop.
			if((speed > 0f && currScale.x > destScale.x) || (speed < 0f && currScale.x < destScale.x))
			{
				currScale = destScale;
				speed = 0f;
			}
			// A flipped unit keeps a negative z scale, so the sign is reapplied after each step.
			if(_character.flipedUnit && currScale.z>0f) {currScale.z *= -1f;}
			_character.unitTransform.localScale = currScale;
			// The skill manager's HUD receives the reciprocal of the character's scale on every
			// step.
			PlayerCharacter.Instance.characterSkillManager.HudScaleUpdate (new Vector3 (1f/currScale.x, 1f/currScale.y, 1f/currScale.z));
			yield return null;
		}
	}
}
