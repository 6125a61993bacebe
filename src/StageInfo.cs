/*
 * Holds stage information set entirely in the inspector: stage setting, BGM, monster prefabs,
 * leader monster and cut scenes. InitStageInfo runs the base initialisation and then, only when a
 * BGM setting is assigned, builds monster pools sized from its valid note count. In defence stages
 * of the each-leader-fires type it also builds a pool of leader monsters. When no scene is
 * assigned, cut scenes fall back to the player's default start and end scenes, and OnDestroy
 * releases the leader pool after the base has cleared the monster pools.
 */
using UnityEngine;
/// <summary>
/// 스테이지 정보를 가지고 있는 오브젝트
/// </summary>
public class StageInfo : StageInfoBase
{
	[SerializeField]	protected StageSetting	_stageSetting;
	[SerializeField]	protected CutSceneOrder _startCutScene;
	[SerializeField]	protected CutSceneOrder _clearCutScene;
	[SerializeField]	protected CutSceneOrder _failCutScene;
	
	[SerializeField] private BGMSetting 	_stageBGMSetting;
	[SerializeField] private MonsterBase[]	_stageMonsters;
	[SerializeField]	private LeaderMonster 	_leaderMonster;
	
	/// <summary>
	/// Centre and half-extents of the area where defence monsters start. startPosition returns a
	/// fresh random point inside it on each read.
	/// </summary>
	[SerializeField] private Vector2 _defenceMonStartPos = Vector2.zero;
	[SerializeField] private float _defenceMonStartPosWidth;
	[SerializeField] private float _defenceMonStartPosHeight;
	
	/// <summary>
	/// Created only by InitStageInfo for the each-leader-fire defence type. Otherwise it stays null
	/// and GetDefenceLeaderMonster returns null.
	/// </summary>
	private GameObjectDataPool	defenceLeaderMonsterPool;
	
	public override StageSetting stageSetting
	{
		get { return _stageSetting;}
		protected set { _stageSetting = value; }
	}
	public override BGMSetting stageBGMSetting {
		get { return _stageBGMSetting;}
	}
	public override LeaderMonster leaderMonster {
		get { return _leaderMonster; }
	}
	public CutSceneOrder startCutScene { get { return _startCutScene; } }
	public CutSceneOrder clearCutScene { get { return _clearCutScene; } }
	public CutSceneOrder failCutScene { get { return _failCutScene; } }
	
	public Vector2 startPosition
	{
		get
		{
			Vector2 rVal = _defenceMonStartPos;
			// For example, a centre of (5, 0) with width 1 and height 0.5 gives x between 4 and 6
			// and y between -0.5 and 0.5.
			rVal.x += Random.Range(-_defenceMonStartPosWidth, _defenceMonStartPosWidth);
			rVal.y += Random.Range(-_defenceMonStartPosHeight, _defenceMonStartPosHeight);
			return rVal;
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if(defenceLeaderMonsterPool!= null)
		{
			defenceLeaderMonsterPool.ClearData();
			defenceLeaderMonsterPool = null;
		}
	}
	
	/// <summary>
	/// Initializes the stage info.
	/// </summary>
	/// <param name='stageType'>
	/// Stage type.
	/// </param>
	public override void InitStageInfo(TypeDef.EStagePlayType stageType)
	{
		base.InitStageInfo(stageType);
		if(_stageBGMSetting != null){
			// Pools hold twice the BGM's valid note count per monster, or six times in boss
			// stages. For example, 50 notes give 100 or 300 instances.
			int noteLimitMul = 2;
			if(stageType == TypeDef.EStagePlayType.BOSS) noteLimitMul = 6;
			if(_stageMonsters != null){
				for(int i=0; i<_stageMonsters.Length; i++){
					if(_stageMonsters[i] != null){
						monsterPool.Add(new GameObjectDataPool(stageBGMSetting.maxValidNoteCount * noteLimitMul, _stageMonsters[i].gameObject, transform));
					}
				}
			}
			
			// The defence type comes from the current selection on the PlayInfomation singleton,
			// not from this object. The leader pool uses the same multiplier as the monster pools.
			if(stageType == TypeDef.EStagePlayType.DEFENCE
				&& SingletonBase<PlayInfomation>.Instance.selectedStageData.defenceType == TypeDef.EDefenceType.EACH_LEADER_FIRE_MONSTER)
			{
				defenceLeaderMonsterPool = new GameObjectDataPool(_stageBGMSetting.maxValidNoteCount * noteLimitMul, _leaderMonster.gameObject, transform);
			}
		}
	}
	
	public override Coroutine StartCutScene()
	{
		if(_startCutScene != null)
		{
			return CutScenePlayer.Instance.PlayCutScene(_startCutScene);
		}
		else
		{
			return CutScenePlayer.Instance.PlayCutSceneDefaultStart();
		}
	}
	
	/// <summary>
	/// Ends the cut scene.
	/// </summary>
	/// <returns>
	/// The cut scene.
	/// </returns>
	/// <param name='cleared'>
	/// Cleared.
	/// </param>
	public override Coroutine EndCutScene(bool cleared)
	{
		// When the scene for the given outcome is unset, the default end scene is played with the
		// same flag, even if the other outcome's scene is assigned.
		if(cleared && _clearCutScene != null)
		{
			return CutScenePlayer.Instance.PlayCutScene(_clearCutScene);
		}
		else if(!cleared && _failCutScene != null)
		{
			return CutScenePlayer.Instance.PlayCutScene(_failCutScene);
		}
		else
		{
			return CutScenePlayer.Instance.PlayCutSceneDefaultEnd(cleared);
		}
	}
	
	/// <summary>
	/// Gets the defence leader monster.
	/// </summary>
	/// <returns>
	/// The defence leader monster.
	/// </returns>
	public LeaderMonster GetDefenceLeaderMonster()
	{
		if(defenceLeaderMonsterPool != null)
		{
			return defenceLeaderMonsterPool.UsablePoolData<LeaderMonster>(true, true);
		}
		return null;
	}
}
