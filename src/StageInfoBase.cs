using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 스테이지 정보를 담체
/// </summary>
public abstract class StageInfoBase : MonoBehaviour
{
	protected List<GameObjectDataPool> monsterPool = new List<GameObjectDataPool>();
	public abstract StageSetting stageSetting { get; protected set; }
	public abstract BGMSetting stageBGMSetting { get; }
	public abstract LeaderMonster leaderMonster { get; }
	
	protected virtual void OnDestroy()
	{
		for(int i=0; i<monsterPool.Count; ++i)
		{
			monsterPool[i].ClearData();
		}
		monsterPool.Clear();
	}
	
	/// <summary>
	/// Initializes the stage info.
	/// </summary>
	/// <param name='stageType'>
	/// Stage type.
	/// </param>
	public virtual void InitStageInfo(TypeDef.EStagePlayType stageType)
	{
		// Swaps in the scene instance for the prefab reference, so stageSetting refers to the live
		// copy after this call.
		if(stageSetting != null){
			stageSetting = GameUtil.SafeInstantiate(stageSetting, true, gameObject);
			stageSetting.InitStageSetting();
		}
		if(stageBGMSetting != null){
			stageBGMSetting.Initialize();
		}
	}
	public virtual Coroutine StartCutScene()
	{
		return null;
	}
	public virtual Coroutine EndCutScene(bool cleared)
	{
		return null;
	}
	
	/// <summary>
	/// Starts at a random pool and walks through the pools in a ring until it finds an inactive
	/// monster.
	/// </summary>
	public MonsterBase GetMonster()
	{
		int selectedPool = Random.Range(0, monsterPool.Count);
		// With no pools the loop never runs and there is no monster to give.
		for(int i=0; i<monsterPool.Count; ++i)
		{
			if(monsterPool[selectedPool] != null)
			{
				MonsterBase monster = monsterPool[selectedPool].UsablePoolData<MonsterBase>();
				if(monster != null && !monster.gameObject.activeInHierarchy)
				{
					return monster;
				}
				
				++selectedPool;
				if(selectedPool >= monsterPool.Count) selectedPool = 0;
			}
		}
		// When every pool is busy, the first pool checked is asked again with both flags set.
		return (monsterPool.Count > 0) ? monsterPool[selectedPool].UsablePoolData<MonsterBase>(true, true) : null;
	}
	
	public StageSetting ChangeStageSetting(string stageSettingPath)
	{ 
		StageSetting newSetting = Resources.Load("StageResource/" + stageSettingPath, typeof(StageSetting)) as StageSetting;
		if(newSetting != null){
			// Only an active old setting is destroyed before the new one is instantiated.
			if(stageSetting != null && stageSetting.gameObject.activeInHierarchy)
				DestroyImmediate(stageSetting.gameObject);
			stageSetting = GameUtil.SafeInstantiate(newSetting, true, gameObject);
			stageSetting.InitStageSetting();
		}
		return stageSetting;
	}
}
