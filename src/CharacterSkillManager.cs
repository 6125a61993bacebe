using UnityEngine;

/// <summary>
/// The character's skills; keeps its HUD at screen size when the character is scaled.
/// </summary>
public class CharacterSkillManager : MonoBehaviour {

	[SerializeField] private Transform _hudRoot;

	public void HudScaleUpdate(Vector3 scale) {
		_hudRoot.localScale = scale;
	}
}
