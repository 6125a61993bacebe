/*
 * Shows one dungeon row in a list. SetData binds a table row and fills the icon and name.
 * DungeonInfoUpdate then uses the player's progress to mark the row locked, enterable or not
 * enterable, and toggles the lock frame, lock message, new tag and the two alarm tags to match.
 * OnSelectItem raises the inherited OnItemSelected callback only for rows that are not locked, so
 * the computed state gates selection. DungeonInfoUpdate reads dungeonData, so SetData must first
 * run with a non-null row.
 */
using System;

using UnityEngine;

public class DungeonListItem : ListItemBase
{
    public enum ListState
    {
        NONE,
        LOCK,
        ENTER_ENABLE,
        ENTER_DISABLE,
    }

    [SerializeField]
    private UISprite _bossIcon;

    [SerializeField]
    private UISprite _newTag;

    [SerializeField]
    private UILabel _dungeonNameText;

    [SerializeField]
    private GameObject _lockFrame;

    [SerializeField]
    private UILabel _lockAlramText;

    [SerializeField]
    private UISprite[] _alramTag = new UISprite[2];

    public ListState dungeonState { get; private set; }
    public DateTime? expiresDate { get; private set; }
    public TableDataDef.DungeonStageData dungeonData { get; private set; }

    public void SetData(TableDataDef.DungeonStageData data)
    {
        dungeonData = data;

        if (dungeonData != null)
        {
            gameObject.SetActive(true);

            // The new tag starts hidden; DungeonInfoUpdate shows it only for an unlocked dungeon
            // that has not been played.
            _newTag.gameObject.SetActive(false);

            _bossIcon.spriteName = dungeonData.image;
            _dungeonNameText.text = DataManager.Instance.stringTable[dungeonData.nameID];

            DungeonInfoUpdate();
        }
    }

    public void DungeonInfoUpdate()
    {
        // Starts as LOCK, so the row stays locked unless all three unlock checks below pass.
        dungeonState = ListState.LOCK;

        int worldIndex;
        int zoneIndex;
        int mapIndex;
        // Unlock needs three things: the linked stage cleared on NORMAL, its ID parsed into world,
        // zone and map, and the stars collected there reaching starGoal. The && chain stops early,
        // so stars are only counted for a cleared stage with a parsable ID.
        if (PlayInfomation.Instance.IsClearedStage(dungeonData.linkTarget, TypeDef.EStageLevel.NORMAL)
            && ConstVar.parseStageID(dungeonData.linkTarget, out worldIndex, out zoneIndex, out mapIndex)
            && PlayInfomation.Instance.GetCollectedAllStarPoint(worldIndex, zoneIndex, mapIndex) >= dungeonData.starGoal)
        {
            if (PlayInfomation.Instance.IsPlayableDungeon(dungeonData.stageID))
                dungeonState = ListState.ENTER_ENABLE;
            else
                dungeonState = ListState.ENTER_DISABLE;

            if (PlayInfomation.Instance.IsPlayedDungeon(dungeonData.stageID))
                _newTag.gameObject.SetActive(false);
            else
                _newTag.gameObject.SetActive(true);
        }

        switch (dungeonState)
        {
            case ListState.LOCK:
                int worldIdx;
                int zoneIdx;
                int mapIdx;
                ConstVar.parseZoneDungeonID(dungeonData.stageID, out worldIdx, out zoneIdx, out mapIdx);
                // Builds a string-table key from the parsed world and zone, each padded to two
                // digits; world 3, zone 5 gives "20305".
                string linkID = string.Format("2{0:00}{1:00}", worldIdx, zoneIdx);

                _lockAlramText.gameObject.SetActive(true);
                // String entry "217" is used as a format string, and the name looked up with
                // linkID fills its placeholder.
                _lockAlramText.text = string.Format(DataManager.Instance.stringTable["217"], DataManager.Instance.stringTable[linkID]);

                _lockFrame.gameObject.SetActive(true);
                _alramTag[0].gameObject.SetActive(false);
                _alramTag[1].gameObject.SetActive(false);
                break;

            case ListState.ENTER_ENABLE:
                _lockFrame.gameObject.SetActive(false);
                _alramTag[0].gameObject.SetActive(true);
                _alramTag[1].gameObject.SetActive(false);
                break;

            case ListState.ENTER_DISABLE:
                _lockFrame.gameObject.SetActive(false);
                _alramTag[0].gameObject.SetActive(false);
                _alramTag[1].gameObject.SetActive(true);
                break;
        }
    }

    public void OnSelectItem()
    {
        // Locked rows ignore taps, so they play no sound and raise no callback.
        if (dungeonState != ListState.LOCK)
        {
            AudioManager.Instance.Play(LobbyUIManager.Instance.selectListItemSound);

            if (OnItemSelected != null)
                OnItemSelected(this);
        }
    }
}
