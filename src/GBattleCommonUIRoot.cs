using UnityEngine;

/// <summary>
/// Inventories shared by the panels of the guardian-battle setting screen.
/// </summary>
public class GBattleCommonUIRoot : MonoBehaviour {

	[SerializeField] private GuardianInventoryUI _guardianInventory;
	public GuardianInventoryUI guardianInventory { get { return _guardianInventory; } }

	[SerializeField] private MelodyBallInventoryUI _melodyBallInventory;
	public MelodyBallInventoryUI melodyBallInventory { get { return _melodyBallInventory; } }
}
