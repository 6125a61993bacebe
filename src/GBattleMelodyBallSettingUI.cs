/*
 * Shows the stats of the melody ball chosen for a guardian battle and plays a preview of its
 * music. Init takes the selection from GuardianBattleManager and fills the labels through
 * SetMelodyBallInfo. SelectMelodyBall and CheckSelectCanceled swap the shown ball.
 * OnPlayMelodyBall, StopMelodyBall and EquipMelodyBallPlay start or stop the BGM, which is loaded
 * from Resources under Sound/BGM by the ball's BGMPrefab. The melodyBallPlayed and
 * _needReplayMelodyBall flags decide whether CloseUI restarts the music.
 */
using UnityEngine;

public class GBattleMelodyBallSettingUI : MonoBehaviour 
{
	[SerializeField]
	private DRARINORLocalization _melodyBallName;
	[SerializeField]
	private UISprite _expGauge;
	[SerializeField]
	private UILabel _expText;
	[SerializeField]
	private UILabel _bpmValue;
	[SerializeField]
	private UILabel _tpnValue;
	[SerializeField]
	private UILabel _noteSpeed;			// 음표 속도
	[SerializeField]
	private UILabel _noteLevel;			// 음표 레벨
	[SerializeField]
	private UILabel _defencePoint;			// 방어 포인트

	[SerializeField]
	private ToolTipEvent _bpmToolTip;
	[SerializeField]
	private ToolTipEvent _tpnToolTip;

	[SerializeField]
	private Transform _melodyBallMonTransform;

	public Transform melodyBallMonTransform { get { return _melodyBallMonTransform; } }


	public TypeDef.MelodyBallInfo currentMelodyBall { get; private set; }
	public bool melodyBallPlayed { get; private set; }

	/// <summary>
	/// Set when SelectMelodyBall really changes the ball, or by PuaseMelodyBall; CloseUI reads it
	/// and then always clears it.
	/// </summary>
	private bool _needReplayMelodyBall = false;

	/// <summary>
	/// Must run before the other members are used, since it sets currentMelodyBall; it also resets
	/// the preview to not playing and shows the play mark.
	/// </summary>
	public void Init()
	{
		_bpmToolTip.SetString(SingletonBase<DataManager>.Instance.stringTable["464"], SingletonBase<DataManager>.Instance.stringTable["458"]);
		_tpnToolTip.SetString(SingletonBase<DataManager>.Instance.stringTable["468"], SingletonBase<DataManager>.Instance.stringTable["459"]);
		melodyBallPlayed = false;

		GameUIScript.Instance.gBattleSettingUI.playMark.SetActive(true);

		currentMelodyBall = SingletonBase<GuardianBattleManager>.Instance.selectedMelodyBall;
		SetMelodyBallInfo();
	}

	public void CloseUI()
	{
		// Music restarts only if the preview was on and a new ball was picked or a pause was
		// requested; the flag is cleared either way, so a second close does nothing.
		if (melodyBallPlayed && _needReplayMelodyBall)
		{
			BGMSetting playMelodyBall = (BGMSetting)Resources.Load("Sound/BGM/" + currentMelodyBall.itemData.BGMPrefab, typeof(BGMSetting));
			if (playMelodyBall != null)
			{
				GameUIScript.Instance.gBattleSettingUI.melodyBallMon.AnimationName = "animation";
				SingletonBase<AudioManager>.Instance.PlayBGM(playMelodyBall.bgm, false, true, 1f);
				SingletonBase<AudioManager>.Instance.ChangeBGMVolume(1f, false);
			}
		}

		_needReplayMelodyBall = false;
	}

	// 멜로디볼을 장착(UI 모드에서 멜로디볼 고르는 작업)할 때는 SelectMelodyBall()을 사용하고
	// 소환사가 멜로디볼을 강제로 선택해서(choiceRandom 같은...) 해당 BGM이 나오게 하는 경우 EqupMelodyBallPlay()로 끊어서 사용하자.
	public void EquipMelodyBallPlay()
	{
		// Unlike OnPlayMelodyBall, this leaves the flag, play mark and animation as they are and
		// only restarts the BGM if the preview is already on.
		if (melodyBallPlayed)
		{
			BGMSetting playMelodyBall = (BGMSetting)Resources.Load("Sound/BGM/" + currentMelodyBall.itemData.BGMPrefab, typeof(BGMSetting));
			if (playMelodyBall != null)
			{
				SingletonBase<AudioManager>.Instance.PlayBGM(playMelodyBall.bgm, false, true, 1f);
				SingletonBase<AudioManager>.Instance.ChangeBGMVolume(1f, false);
			}
		}
	}

	private void SetMelodyBallInfo()
	{
		if(currentMelodyBall != null)
		{
			// For example, grade 3 with rare 1 gives "★3 Rare ", and any other rare value gives
			// "★3 ".
			_melodyBallName.ChangeStringID(currentMelodyBall.itemData.nameID, string.Format("★{0}{1} ", currentMelodyBall.itemData.grade, currentMelodyBall.itemData.rare == 1 ? " Rare" : string.Empty));

			if (currentMelodyBall.level >= currentMelodyBall.itemData.maxLevel)
			{
				_expGauge.fillAmount = 1f;
				_expText.text = "Max";
			}
			else
			{
				// The exp row is looked up by the ball's accrue type and current level; if none is
				// found the gauge shows 0%.
				TableDataDef.ItemExpData expInfo = SingletonBase<DataManager>.Instance.itemExpTable[currentMelodyBall.itemData.accrueExpType, currentMelodyBall.level];
				if (expInfo != null)
				{
					// For example, exp 150 with levelUpExp 600 gives 0.25, so the gauge is a
					// quarter full and 25 is passed to DoubleToString for the label.
					double expPer = (double)currentMelodyBall.exp / (double)expInfo.levelUpExp;
					_expGauge.fillAmount = (float)expPer;
					_expText.text = string.Format("{0}%", ConstVar.DoubleToString(expPer * 100.0, 1));
				}
				else
				{
					_expGauge.fillAmount = 0f;
					_expText.text = "0%";
				}
			}

			_bpmValue.text = currentMelodyBall.itemData.BPM.ToString();
			_tpnValue.text = currentMelodyBall.itemData.TPN.ToString();
			_noteSpeed.text = string.Format("x{0}", currentMelodyBall.itemData.noteSpeed);
			
			string noteLevelString = string.Empty;
			// Empty entries are skipped, so {"3", "", "5"} builds " 3, 5," and the last comma is
			// then cut to leave " 3, 5".
			for (int i = 0; i < currentMelodyBall.itemData.noteLevel.Length; i++)
			{
				if (!string.IsNullOrEmpty(currentMelodyBall.itemData.noteLevel[i]))
				{
					noteLevelString += string.Format(" {0},", currentMelodyBall.itemData.noteLevel[i]);
				}
			}
			_noteLevel.text = noteLevelString.Length > 0 ? noteLevelString.Substring(0, noteLevelString.Length - 1) : string.Empty;
			_defencePoint.text = currentMelodyBall.itemData.needDefencePoint.ToString();
		}
		else
		{
			_melodyBallName.ChangeStringID(string.Empty, null);
			_expGauge.fillAmount = 0f;
			_expText.text = "0%";
			_bpmValue.text = string.Empty;
			_tpnValue.text = string.Empty;
			_noteSpeed.text = string.Empty;
			_noteLevel.text = string.Empty;
			_defencePoint.text = string.Empty;
		}

		// Runs for both a ball and no ball, so the parent's total defence point follows every
		// refresh.
		GameUIScript.Instance.gBattleSettingUI.UpdateTotalDefencePoint();
	}

	public void SelectMelodyBall(TypeDef.MelodyBallInfo selectMelodyBall)
	{
		// A null ball or the same instance does nothing and does not set the replay flag.
		if (selectMelodyBall != null && currentMelodyBall != selectMelodyBall)
		{
			currentMelodyBall = selectMelodyBall;
			SetMelodyBallInfo();
			_needReplayMelodyBall = true;
		}
	}

	public void CheckSelectCanceled(string uid)
	{
		// Only when the cancelled item is the one shown: the preview stops and the display falls
		// back to the manager's current selection.
		if (currentMelodyBall != null && currentMelodyBall.itemUID == uid )
		{
			StopMelodyBall();

			currentMelodyBall = SingletonBase<GuardianBattleManager>.Instance.selectedMelodyBall;
			SetMelodyBallInfo();
		}
	}

	public void OnMelodyBallChange()
	{
		GameUIScript.Instance.gBattleSettingUI.commonUIRoot.melodyBallInventory.ShowUI(true);
	}

	public void OnPlayMelodyBall()
	{
		// Acts as a toggle: when the preview is off and data is present, it starts the music; in
		// every other case, including a null ball, it runs the stop steps.
		if (!melodyBallPlayed && currentMelodyBall != null && currentMelodyBall.itemData != null)
		{
			BGMSetting playMelodyBall = (BGMSetting)Resources.Load("Sound/BGM/" + currentMelodyBall.itemData.BGMPrefab, typeof(BGMSetting));
			// If the prefab is not found, nothing changes and the preview stays off.
			if (playMelodyBall != null)
			{
				melodyBallPlayed = true;
				GameUIScript.Instance.gBattleSettingUI.playMark.SetActive(false);
				GameUIScript.Instance.gBattleSettingUI.melodyBallMon.AnimationName = "animation";
				SingletonBase<AudioManager>.Instance.PlayBGM(playMelodyBall.bgm, false, true, 1f);
				SingletonBase<AudioManager>.Instance.ChangeBGMVolume(1f, false);
			}
		}
		else
		{
			melodyBallPlayed = false;
			GameUIScript.Instance.gBattleSettingUI.playMark.SetActive(true);
			GameUIScript.Instance.gBattleSettingUI.melodyBallMon.AnimationName = null;
			SingletonBase<AudioManager>.Instance.StopBGM(false, 2f);
		}
	}

	// 다음 닫을 때 다른 멜로디볼을 골랐으면 다시 음악을 플레이 하도록 조치
	public void PuaseMelodyBall()
	{
		// No audio is stopped here; the flag only lets the next CloseUI restart the music.
		_needReplayMelodyBall = true;
	}

	public void StopMelodyBall()
	{
		// Does nothing when no preview is playing.
		if (melodyBallPlayed)
		{
			melodyBallPlayed = false;
			GameUIScript.Instance.gBattleSettingUI.playMark.SetActive(true);
			GameUIScript.Instance.gBattleSettingUI.melodyBallMon.AnimationName = null;
			SingletonBase<AudioManager>.Instance.StopBGM(false, 2f);
		}
	}
}
