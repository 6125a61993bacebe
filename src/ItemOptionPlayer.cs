/*
 * Creates one option component per data entry by loading the prefab ItemOption_NN for the option
 * type's number, attaching it to the player character and initializing it, then hands the array to
 * the UI. Components line up by index with the data array, and null data or a missing prefab
 * leaves a null slot. Play and GetOptionData act on the first entry matching a type.
 */
using UnityEngine;

public class ItemOptionPlayer : MonoBehaviour {
	
	TypeDef.ItemOptionData[] _optionDatas;
	ItemOptionBase[] _itemOptions;

	public void InitItemOptions(TypeDef.ItemOptionData[] optionDatas)
	{
		_optionDatas = optionDatas;
		_itemOptions = new ItemOptionBase[_optionDatas.Length];
		for(int i=0; i<_optionDatas.Length; i++)
		{
			if(_optionDatas[i]!=null)
			{
				// Type number 7 yields ItemOption/ItemOption_07.
				string path = string.Format ("ItemOption/ItemOption_{0:00}", (int)_optionDatas[i].optionType);
				GameObject optionObj = Resources.Load (path) as GameObject;
				if(optionObj != null)
				{
					_itemOptions[i] = GameUtil.SafeInstantiate(optionObj.GetComponent<ItemOptionBase>(), true, PlayerCharacter.Instance.character.gameObject);
					_itemOptions[i].InitItemOption(_optionDatas[i]);
				}
			}
		}
		GameUIScript.Instance.SetItemOption (_itemOptions);
	}

	public void ResetItemOptions()
	{
		if(_itemOptions != null)
		{
			for(int i=0; i < _itemOptions.Length; i++)
			{
				if(_itemOptions[i] != null)
				{
					_itemOptions[i].ResetItemOption();
				}
			}
		}
	}

	public bool Play(TypeDef.EItemOption itemOption)
	{
		// Needs InitItemOptions to have run first, since the data array is read directly.
		for(int i=0; i<_optionDatas.Length; i++)
		{
			if(_optionDatas[i]!=null && _optionDatas[i].optionType==itemOption)
			{
				// An empty slot returns false without checking later entries of the same type.
				return _itemOptions[i] != null && _itemOptions[i].Play();
			}
		}
		return false;
	}

	public TypeDef.ItemOptionData GetOptionData(TypeDef.EItemOption itemOption)
	{
		for(int i=0; i<_optionDatas.Length; i++)
		{
			if(_optionDatas[i]!=null && _optionDatas[i].optionType==itemOption)
			{
				return _optionDatas[i];
			}
		}
		return null;
	}
}
