/*
 * One-shot item option. The first Play kills every normal monster in the current reaction list,
 * cancels the character's charge, and arms a heal that fires once after the character next takes
 * damage. ResetItemOption makes it usable again and disarms the pending heal.
 */
using UnityEngine;

public class ItemOption04 : ItemOptionBase {
	bool _isUsed;
	float _healValue;
	public override void InitItemOption (TypeDef.ItemOptionData optionData)
	{
		base.InitItemOption (optionData);
		_isUsed = false;
		// value1 is a percent of max HP, fixed at init. For example, maxHP 200 with value1 30
		// gives a 60-point heal.
		_healValue = _character.maxHP * (optionData.value1/100f);
	}
	
	public override void ResetItemOption ()
	{
		_isUsed = false;
		_character.OnPostCharacterDamage -= HealAction;
		GameUIScript.Instance.UpdateOptionCount ();
	}

	public override bool Play ()
	{
		base.Play ();
		// Only the first call after init or reset acts and returns true; later calls return false.
		if(_isUsed==false)
		{
			_isUsed = true;
			BetterList<TypeDef.ReactionData.Data> monsterList = ReactionManager.Instance.CurrentReactionDatas ();
			for(int i=0; i < monsterList.size; i++)
			{
				MonsterBase m = monsterList[i].reactionMonster;
				if(m.unitType==TypeDef.EUnitType.NORMAL_MONSTER)
				{
					m.UnitDamaged(m.curHP, TypeDef.EDamageType.NORMAL, TypeDef.ENoteResult.PERFECT, null);
				}
			}
			_character.CancelCharage();
			_character.OnPostCharacterDamage += HealAction;
			return true;
		}
		return false;
	}

	void HealAction()
	{
		// Unsubscribes before healing, so the heal runs once per Play.
		_character.OnPostCharacterDamage -= HealAction;
		_character.Heal (_healValue);
		GameUIScript.Instance.bottomUI.ChangeUIHP (_character.maxHP, _character.curHP, true);
		OptionActivation ();
	}

}
