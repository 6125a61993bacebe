using UnityEngine;
using System;

namespace TypeDef 
{
	public class MelodyBallInfo
	{
		// 문양석 정보
		public string 						itemUID;       		// 시리얼 번호
		public bool         				isNew;
		/// <summary>
		/// The level and exp here belong to this pattern stone, whatever the inherited comments
		/// say.
		/// </summary>
		public int							level;         		// 수호석 레벨
		public int							exp;         		// 수호석 경험치
		public DateTime						creationDate;  		// 생성된 날짜 (Mail에서 Loading해서 생성된 경우 주의)
		public TableDataDef.MelodyBallData	itemData;      		// 문양석 데이타
	}
}
