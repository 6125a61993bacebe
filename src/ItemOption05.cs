/*
 * Item option with no behavior beyond the base class setup.
 */
using UnityEngine;

public class ItemOption05 : ItemOptionBase {
	public override void InitItemOption (TypeDef.ItemOptionData optionData)
	{
		base.InitItemOption (optionData);
	}
	
}
