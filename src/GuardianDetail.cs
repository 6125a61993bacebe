using UnityEngine;

/// <summary>
/// Guardian detail window: shows the guardian picked from its rows.
/// </summary>
public class GuardianDetail : MonoBehaviour {

	[SerializeField] private UILabel _guardianName;

	public TypeDef.GuardianInfo selectedGuardian { get; private set; }

	public void SelectGetItemButton(TypeDef.GuardianInfo guardianInfo) {
		selectedGuardian = guardianInfo;
		_guardianName.text = SingletonBase<DataManager>.Instance.stringTable[guardianInfo.itemData.nameID];
	}
}
