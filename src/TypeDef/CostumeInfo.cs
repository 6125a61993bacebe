using UnityEngine;
using System;

namespace TypeDef 
{
	/// <summary>
	/// Owned costume, holding only its table row and when it was obtained.
	/// </summary>
	public class CostumeInfo
	{
		// 아이템 정보
		public TableDataDef.CostumeData	costumeData;      // 아이템 데이타
		public DateTime					creationDate;  // 생성된 날짜
	}
}
