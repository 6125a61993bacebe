/*
 * Sets up and drives the current stage scene, reachable through a static instance. Awake clears
 * leftover stage objects, InitStage builds the stage prefab and works out monster stats and note
 * interval from table data for the stage mode, and PlayStageBGM then scales the interval by the
 * music's rate and starts the BGM. Movement and cut-scene calls pass through to the loaded stage
 * and its StageSetting, so they need InitStage to have loaded a prefab first.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {

	#region static member

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	public static StageManager Instance { get; private set; }

	#endregion

#region Member


	public float monATK { get; private set; }

	public float monDEX { get; private set; }

	public float monHP { get; private set; }

	public float stageNoteInterval { get; private set; }

	public float stageNoteSpeed { get; private set; }


	public StageInfoBase stageInfoBase { get; private set; }

	public BGMSetting currentBGMSetting { get; private set; }

	public bool challengeGhostMode { get; private set; }

	/// <summary>
	/// False when no stage or stage setting is loaded; otherwise true while any layer still moves.
	/// </summary>
	public bool isMoving
	{
		get
		{
			if(stageInfoBase == null || stageInfoBase.stageSetting == null)
				return false;
			else
				return !stageInfoBase.stageSetting.IsAllLayerStoped;
		}
	}

#endregion

	void Awake()
	{
		StageManager.Instance = this;

		// 기존 스테이지 제거 ///////////////////////

		StageInfoBase[] currStages	  = FindObjectsOfType(typeof(StageInfoBase)) as StageInfoBase[];
		StageSetting[] currStageSets = FindObjectsOfType(typeof(StageSetting)) as StageSetting[];
		
		if( currStages != null && currStageSets != null)
		{
			for(int index1 = 0; index1 < currStages.Length; ++index1)
				DestroyImmediate(currStages[index1].gameObject);

			for(int index2 = 0; index2 < currStageSets.Length; ++index2)
				DestroyImmediate(currStageSets[index2].gameObject);

			// Frees assets and memory left behind by the destroyed stages.
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}

		this.challengeGhostMode = false;
	}

	void OnDestroy()
	{
		this.stageInfoBase = null;
		this.currentBGMSetting  = null;
		StageManager.Instance   = null;
	}

	#region initializing

	public void InitStage(TableDataDef.StageData initStageData)
	{
		if(initStageData != null)
		{
			// The old stage object is destroyed before the new prefab is loaded, so only one stage
			// lives under this object.
			if(this.stageInfoBase != null)
				DestroyImmediate(this.stageInfoBase.gameObject);

				// The prefab is loaded from the "Stage/" resource folder; if none is found, no
				// stage is created.
				this.stageInfoBase = Resources.Load("Stage/" + initStageData.stagePrefab, typeof(StageInfoBase)) as StageInfoBase;
				
				if(this.stageInfoBase != null)
				{
					this.stageInfoBase = GameUtil.SafeInstantiate(this.stageInfoBase, true, gameObject);
					this.stageInfoBase.InitStageInfo(initStageData.stageType);
				}

			if(initStageData.stageMode == TypeDef.EStageMode.CHALLENGE)
			{
				TableDataDef.ChallengeMonStat monStatData = DataManager.Instance.challengeMonStatTable[ initStageData.monStatID ];

				if( monStatData != null)
				{
					// Each stat is default times increase to the power of the stat-up count,
					// capped by its max, e.g. default 100, increase 1.1, count 2 gives 121.
					int statUpCount = DataManager.Instance.challengeTable.GetStatUpCount( initStageData.monStatID);

					this.monATK = monStatData.defaultATK * Mathf.Pow(monStatData.increaseATK, statUpCount);
					this.monDEX = monStatData.defaultDEX * Mathf.Pow(monStatData.increaseDEX, statUpCount);
					this.monHP  = monStatData.defaultHP * Mathf.Pow(monStatData.increaseHP, statUpCount);

					this.monATK = Mathf.Min(monATK, monStatData.increaseMaxATK);
					this.monDEX = Mathf.Min(monDEX, monStatData.increaseMaxDEX);
					this.monHP  = Mathf.Min(monHP,  monStatData.increaseMaxHP);

				}
				
				// The interval grows 0.01 for every three total stat-ups, e.g. 30 gives 0.2 + 0.01
				// * 10 = 0.30.
				int totalStatUpCount = DataManager.Instance.challengeTable.GetStatUpCount(null);
				int noteIntervalCount = totalStatUpCount / 3;

				this.stageNoteInterval = 0.2f + 0.01f * noteIntervalCount;

				// Past 0.45 the interval is held at 0.45, and ghost mode is on only from 0.50,
				// e.g. 78 stat-ups give 0.46 with no ghost, 93 give 0.51 with ghost. Below that,
				// ghost mode is on when the count ends in 9, e.g. 29.
				if(this.stageNoteInterval > 0.45f)
				{
					this.challengeGhostMode = (this.stageNoteInterval >= 0.50f);
					
					this.stageNoteInterval = 0.45f;
				}
				else if(totalStatUpCount % 10 == 9)
				{
					this.challengeGhostMode = true;
				}
				else
				{
					this.challengeGhostMode = false;
				}
			}
			else if(initStageData.stageMode == TypeDef.EStageMode.GUARDIAN_BATTLE)
			{
				// Guardian stats come from the item grow table for the target guardian's item and
				// level; if there is no target, the previous stats stay.
				TypeDef.GuardianInfo guardianInfo = GuardianBattleManager.Instance.targetGuardianInfo;
				if(guardianInfo != null)
				{
					int tmpATK,tmpHP, tmpDEX, dp;
					DataManager.Instance.itemGrowTable.GuardianStatus(guardianInfo.itemData, guardianInfo.level, out tmpATK, out tmpHP, out tmpDEX, out dp);
					
					this.monATK = tmpATK;
					this.monHP  = tmpHP;
					this.monDEX = tmpDEX;

				}
				this.stageNoteInterval = initStageData.noteInterval;
			}
			else
			{	// 몬스터가 할 일반 스테이지
				// If the monster stat row is null, the previous stats stay, but the note interval
				// is still taken from the stage data.
				TableDataDef.MonsterStat monStatData = DataManager.Instance.monsterStatTable[ initStageData.monStatID ];

				if( monStatData != null)
				{
					this.monATK = monStatData.atack;
					this.monDEX = monStatData.dex;
					this.monHP  = monStatData.hp;
				}

				this.stageNoteInterval = initStageData.noteInterval;
			}
		}
	}

	#endregion

	/// <summary>
	/// Each call multiplies the note interval by the BGM's rate again, so calling it twice after
	/// one InitStage applies the rate twice. Note speed is the scaled interval divided by the BGM's
	/// note time. Returns null when no stage or BGM setting is loaded.
	/// </summary>
	public Coroutine PlayStageBGM(bool fadeout = true, bool fadein = true)
	{
		if(stageInfoBase != null && stageInfoBase.stageBGMSetting != null)
		{
			this.currentBGMSetting = stageInfoBase.stageBGMSetting;
			stageNoteInterval *= currentBGMSetting.NoteSpeedRate;
			this.stageNoteSpeed = this.stageNoteInterval / stageInfoBase.stageBGMSetting.noteTime;

			return AudioManager.Instance.PlayBGM(this.currentBGMSetting.bgm, fadeout, fadein);
		}

		return null;
	}

	#region Loop

	/// <summary>
	/// These pass-throughs use the loaded stage's setting with no null check, so InitStage must
	/// have loaded a stage first.
	/// </summary>
	public void TempStageMoveSpeed(float changeMoveSpeed)
	{
		stageInfoBase.stageSetting.ChangeStageMoveSpeed(changeMoveSpeed);
	}
	
	public void StageMoveStart(bool stopStage, bool firstStart)
	{
		stageInfoBase.stageSetting.StageMoveStart(stopStage, firstStart);
	}
	
	public void StageMoveStop(bool stopDirectly)
	{
		stageInfoBase.stageSetting.StageMoveStop(stopDirectly);
	}

	public void StageMoveDistance(float distance)
	{
		stageInfoBase.stageSetting.StageMoveToDistance(distance);
	}

	#endregion

	public Coroutine StartCutScene()
	{
		return stageInfoBase.StartCutScene();
	}

	public Coroutine EndCutScene(bool cleared)
	{
		return stageInfoBase.EndCutScene(cleared);
	}
}
