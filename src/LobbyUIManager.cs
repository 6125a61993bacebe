using UnityEngine;

/// <summary>
/// Lobby scene root: the lobby state, the character skill screen, the ready panel and shared sounds.
/// </summary>
public class LobbyUIManager : MonoBehaviour {

	static public LobbyUIManager Instance { get; private set; }

	[SerializeField] private CharacterSkillUI _characterSkillUI;
	public CharacterSkillUI characterSkillUI { get { return _characterSkillUI; } }

	[SerializeField] private AudioClip _selectListItemSound;
	public AudioClip selectListItemSound { get { return _selectListItemSound; } }

	[SerializeField] private GameObject _readyPanel;

	public TypeDef.ELobbyState lobbyState { get; private set; }

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	public void GotoReady() {
		lobbyState = TypeDef.ELobbyState.GAME_READY;
		_readyPanel.SetActive(true);
	}
}
