using UnityEngine;

namespace TypeDef{
	public class ItemOptionData
	{
		public EItemOption 			optionType;           // 보너스 아이템의 타입
		public EItemOptionActive	optionActiveType;     // 동작 방식
		/// <summary>
		/// When true, the activeTypeCount triggers must come in a row.
		/// </summary>
		public bool					activeTypecontinuous; // 연속되었는가의 여부
		public int					activeTypeCount;      // 연속되어야 하는 횟수
		/// <summary>
		/// The meaning of value1 and value2 depends on optionType.
		/// </summary>
		public int					value1;               // 값 1번째
		public int					value2;               // 값 2번째
	}
}
