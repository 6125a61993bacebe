/*
 * Builds stage information from the selections held by the GuardianBattleManager singleton instead
 * of from inspector fields, loading the stage setting, the BGM setting and the guardian monster
 * from Resources paths made from table data. InitStageInfo does these loads first, then calls the
 * base initialisation, and only after that builds one monster pool for each spawn monster the
 * guardian lists. The cut-scene methods use the loaded guardian's own scenes where they are set
 * and otherwise use the serialized defaults.
 */
using UnityEngine;
using tallevex;

/// <summary>
/// 수호신전 스테이지 정보 매니져
/// </summary>
public class GuardianStageInfo : StageInfoBase
{
	/// <summary>
	/// Defaults used only when the loaded guardian prefab leaves the matching start, clear or fail
	/// scene unset.
	/// </summary>
	[SerializeField]	protected CutSceneOrder _defaultStartCutScene;
	[SerializeField]	protected CutSceneOrder _defaultClearCutScene;
	[SerializeField]	protected CutSceneOrder _defaultFailCutScene;
	
	private TableDataDef.GuardianBattleStageData _stageData;
	private TypeDef.MelodyBallInfo _melodyBall;
	private TypeDef.GuardianInfo	 _guardian;
	
	// 스테이지 설정
	private StageSetting _stageSetting;
	public override StageSetting stageSetting
	{
		get { return _stageSetting;}
		protected set { _stageSetting = value; }
	}
	
	// BGM, 맥스 가능한 노트 수
	private BGMSetting _stageBGMSetting;
	public override BGMSetting stageBGMSetting { 
		get { return _stageBGMSetting;}
	}
	
	// 수호신
	private GuardianMonster _guardianMonster;
	public override LeaderMonster leaderMonster {
		get { return _guardianMonster; }
	}
	private MonsterBase[] _spawnMonsters;
	
	public override void InitStageInfo(TypeDef.EStagePlayType stageType)
	{
		// Each of the three loads is skipped when the manager's selection is null, and the
		// matching field then stays null.
		_stageData = SingletonBase<GuardianBattleManager>.Instance.targetGuardianStageData;
		
		if(_stageData != null){
			// 스테이지 설정
			_stageSetting = Resources.Load("StageResource/" + _stageData.stagePrefab, typeof(StageSetting)) as StageSetting;
		}
		
		_melodyBall = SingletonBase<GuardianBattleManager>.Instance.targetMelodyBallInfo;
		
		if(_melodyBall != null){
			// BGMSetting
			_stageBGMSetting = Resources.Load("Sound/BGM/" + _melodyBall.itemData.BGMPrefab, typeof(BGMSetting)) as BGMSetting;
		}
		
_guardian = SingletonBase<GuardianBattleManager>.Instance.targetGuardianInfo;
		
		if(_guardian != null){
			_guardianMonster = Resources.Load("Guardian/" + _guardian.itemData.prefab, typeof(GuardianMonster)) as GuardianMonster;
			_spawnMonsters = _guardianMonster.spawnMonsters;
		}
		
		// The base call must follow the loads, because it reads stageSetting and stageBGMSetting
		// through the overridden properties and instantiates the loaded setting.
		base.InitStageInfo(stageType);
		
		if(_spawnMonsters != null){
			for(int i=0; i<_spawnMonsters.Length; i++){
				if(_spawnMonsters[i] != null){
					// Each pool holds six instances per valid note. For example, a BGM with
					// maxValidNoteCount 40 gives 240 instances for each spawn monster.
					monsterPool.Add(new GameObjectDataPool(stageBGMSetting.maxValidNoteCount * 6, _spawnMonsters[i].gameObject, transform));
				}
			}
		}
	}
	
	public override Coroutine StartCutScene()
	{
		CutSceneOrder cutScene = _defaultStartCutScene;
		if (_guardianMonster.startCutScene != null)
		{
			cutScene = _guardianMonster.startCutScene;
		}
		return CutScenePlayer.Instance.PlayCutScene(cutScene);
	}
	
	public override Coroutine EndCutScene(bool cleared)
	{
		// The guardian's own scene for the outcome is used when set; otherwise the serialized
		// default for that same outcome is played.
		CutSceneOrder cutScene = null;
		if (cleared)
		{
			if (_guardianMonster.clearCutScene != null)
			{
				cutScene = _guardianMonster.clearCutScene;
			}
			else
			{
				cutScene = _defaultClearCutScene;
			}
		}
		else
		{
			if (_guardianMonster.failCutScene != null)
			{
				cutScene = _guardianMonster.failCutScene;
			}
			else
			{
				cutScene = _defaultFailCutScene;
			}
		}
		return CutScenePlayer.Instance.PlayCutScene(cutScene);
	}	
}
