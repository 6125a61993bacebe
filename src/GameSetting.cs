/*
 * Holds scene-wide references and tuning values set in the inspector, exposed read-only through a
 * static Instance that Awake sets and OnDestroy clears. Awake also preloads one group of three
 * sound clips through AudioManager.AndroidLoadSound, picked from the selected stage: note sounds
 * for boss or guardian battles, and dash sounds for challenge mode, escape or chase stages.
 * GetDexGapPoint turns a dexterity gap into a player point and a monster point using the
 * DataManager table.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour {

	static public GameSetting Instance { get; private set; }

	[SerializeField] private GameObject _runtimeGORoot;
	public GameObject runtimeGORoot { get { return _runtimeGORoot; } }

	[SerializeField] private GameObject _monsterHPBar;
	public GameObject monsterHPBar { get { return _monsterHPBar; } }

	[SerializeField] private AudioData _noteAlphaOnSound;
	public AudioData noteAlphaOnSound { get { return _noteAlphaOnSound; } }

	[SerializeField] private AudioData _noteAlphaOffSound;
	public AudioData noteAlphaOffSound { get { return _noteAlphaOffSound; } }

	[SerializeField] private AudioData _noteUpDownSound;
	public AudioData noteUpDownSound { get { return _noteUpDownSound; } }

	[SerializeField] private AudioData _dashCharacterSound;
	public AudioData dashCharacterSound { get { return _dashCharacterSound; } }

	[SerializeField] private AudioData _dashMonsterSound;
	public AudioData dashMonsterSound { get { return _dashMonsterSound; } }

	[SerializeField] private AudioData _dashMissSound;
	public AudioData dashMissSound { get { return _dashMissSound; } }

	[SerializeField] private float _landHeight = 0.4f;
	public float landHeight {  get { return _landHeight; } }

	[SerializeField] private float _airHeight = 0.6f;
	public float airHeight { get { return _airHeight; } }

	[SerializeField] private float _defaultRunSpeed = 1f;
	public float defaultRunSpeed { get { return _defaultRunSpeed; } }

	[SerializeField] private float _defaultMonSpeed = 2f;
	public float defaultMonSpeed { get { return _defaultMonSpeed; } }

	[SerializeField] private float _runningPosX = 1f;
	public float runningPosX { get { return _runningPosX; } }

	[SerializeField] private float _bossSpawnX = 2.6f;
	public float bossSpawnX { get { return _bossSpawnX; } }

	[SerializeField] private float _noteAlphaValue = 0.3f;
	public float noteAlphaValue { get { return _noteAlphaValue; } }

	void Awake() {
		Instance = this;

		// With no selected stage, nothing is preloaded. The play-type test comes first, so a BOSS
		// or GUARDIAN_BATTLE stage gets only the note sounds, even in CHALLENGE mode.
		if(SingletonBase<PlayInfomation>.Instance.selectedStageData != null) {
			TypeDef.EStagePlayType play_type = SingletonBase<PlayInfomation>.Instance.selectedStageData.stageType;

			if(play_type == TypeDef.EStagePlayType.BOSS || play_type == TypeDef.EStagePlayType.GUARDIAN_BATTLE) {
				SingletonBase<AudioManager>.Instance.AndroidLoadSound(new AudioData[]{ _noteAlphaOnSound, _noteAlphaOffSound, _noteUpDownSound });
			}
			else if(SingletonBase<PlayInfomation>.Instance.selectedStageData.stageMode == TypeDef.EStageMode.CHALLENGE
				|| play_type == TypeDef.EStagePlayType.ESCAPE || play_type == TypeDef.EStagePlayType.CHASE) {
				SingletonBase<AudioManager>.Instance.AndroidLoadSound(new AudioData[]{ _dashCharacterSound, _dashMonsterSound, _dashMissSound });
			}
		}
	}

	void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// Both outputs stay 1 when the table entry for dexGapType is null or empty. Otherwise the last
	/// entry is the fallback, and the scan takes the first entry, in array order, whose
	/// dexterityGap is at least the given gap. Example: with gaps 10, 20 and 30, a gap of 15 picks
	/// the 20 entry; a gap of 35 matches none and keeps the 30 entry's points.
	/// </summary>
	public void GetDexGapPoint(EDexterityGapType dexGapType, float dexterityGap, out float playerPoint, out float monsterPoint) {
		playerPoint = 1f;
		monsterPoint = 1f;

		TypeDef.DexterityGapValue[] gap_value_list = SingletonBase<DataManager>.Instance.dexterityGapTable[dexGapType];

		if(gap_value_list != null && gap_value_list.Length > 0) {
			playerPoint = gap_value_list[gap_value_list.Length - 1].playerPoint;
			monsterPoint = gap_value_list[gap_value_list.Length - 1].bossPoint;

			for(int i = 0; i < gap_value_list.Length; i++) {
				if(gap_value_list[i].dexterityGap >= dexterityGap) {
					playerPoint = gap_value_list[i].playerPoint;
					monsterPoint = gap_value_list[i].bossPoint;
					break;
				}
			}
		}
	}
}
