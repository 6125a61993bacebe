using UnityEngine;

namespace TypeDef 
{
	// 아이템 리스트를 리턴하는 class
	public class RewardInfo
	{
		public TableDataDef.ItemTableData	item;	// 아이템 정보
		/// <summary>
		/// The gem count is a string and is used when item does not apply.
		/// </summary>
		public string						cost;	// 잼 갯수 (else case)
	}
}
