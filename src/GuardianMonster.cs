using UnityEngine;

/// <summary>
/// Guardian of a guardian battle: its own cut scenes and the monsters it spawns.
/// </summary>
public class GuardianMonster : LeaderMonster {

	[SerializeField] private CutSceneOrder _startCutScene;
	public CutSceneOrder startCutScene { get { return _startCutScene; } }

	[SerializeField] private CutSceneOrder _clearCutScene;
	public CutSceneOrder clearCutScene { get { return _clearCutScene; } }

	[SerializeField] private CutSceneOrder _failCutScene;
	public CutSceneOrder failCutScene { get { return _failCutScene; } }

	[SerializeField] private MonsterBase[] _spawnMonsters;
	public MonsterBase[] spawnMonsters { get { return _spawnMonsters; } }
}
