using UnityEngine;

/// <summary>
/// Boss unit: its back position and the body centre its skill effects sit at.
/// </summary>
public class BossMonster : MonsterBase {

	[SerializeField] private float _backPositionX;
	public float backPositionX { get { return _backPositionX; } }

	// Height of the body centre above the unit's position.
	[SerializeField] private float _centerHeight;
	public Vector3 centerHeightPosition { get { return unitTransform.position + new Vector3(0f, _centerHeight, 0f); } }
}
