using UnityEngine;
using System;

namespace TypeDef 
{
	public class ItemInfo
	{
		// 아이템 정보
		public string				itemUID;       // 시리얼 번호
		/// <summary>
		/// Table row for this item; the per-instance level and exp are held here alongside it.
		/// </summary>
		public TableDataDef.ItemTableData	itemData;      // 아이템 데이타
		public int					level;         // 아이템 사용 레벨
		public int					exp;
		public DateTime				creationDate;  // 생성된 날짜 (Mail에서 Loading해서 생성된 경우 주의)
		public bool         		isNew;

	}
}
