using UnityEngine;

/// <summary>
/// Holds the player's character and its skill manager in the play scene.
/// </summary>
public class PlayerCharacter : MonoBehaviour {

	static public PlayerCharacter Instance { get; private set; }

	[SerializeField] private CharacterBase _character;
	public CharacterBase character { get { return _character; } }

	[SerializeField] private CharacterSkillManager _characterSkillManager;
	public CharacterSkillManager characterSkillManager { get { return _characterSkillManager; } }

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}
}
