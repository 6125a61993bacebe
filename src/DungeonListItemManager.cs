/// <summary>
/// Fills the dungeon list by walking table keys of the form T{world}Z{zone}ZD{map} in order. Each
/// row found goes to the next list item, and the list's tween plays at the end.
/// </summary>
public class DungeonListItemManager : ListItemManager
{
    public override int CreateItemList()
    {
        // One list item is created per row in the zone dungeon table.
        return DataManager.Instance.dungeonTable.zoneDungeonTable.Count;
    }

    public override void UpdateData()
    {
        if (_itemList != null)
        {
            var zoneDungeonList = DataManager.Instance.dungeonTable.zoneDungeonTable;

            int index = 0;

            int worldIdx = 1;
            int zoneIdx = 1;
            int mapIdx = 1;

            bool loopWorld = true;
            bool loopZone = true;
            bool loopMap = true;
            string zoneDungeonKey;

            while (loopWorld) //월드
            {
                while (loopZone) //존
                {
                    while (loopMap) //맵
                    {
                        // Maps are read from 1 upward until a key is missing. Each hit fills the
                        // item at index and advances both index and mapIdx.
                        zoneDungeonKey = string.Format("T{0}Z{1}ZD{2}", worldIdx, zoneIdx, mapIdx);

                        if (zoneDungeonList.ContainsKey(zoneDungeonKey))
                        {
                            var item = _itemList[index] as DungeonListItem;
                            if (item != null)
                                item.SetData(zoneDungeonList[zoneDungeonKey]);

                            index += 1;
                            mapIdx += 1;
                        }
                        else
                        {
                            loopMap = false;
                        }
                    }

                    // mapIdx above 1 means this zone had at least one map, so the walk moves to
                    // the next zone; a zone with no map 1 ends the zone loop. Example: keys
                    // T1Z1ZD1, T1Z1ZD2, T1Z2ZD1 and T2Z1ZD1 fill items 0 to 3, then T3Z1ZD1 is
                    // missing and every loop ends.
                    if (mapIdx > 1)
                    {
                        zoneIdx += 1;
                        mapIdx = 1;
                        loopMap = true;
                    }
                    else
                    {
                        loopZone = false;
                    }
                }

                // A world with at least one filled zone moves the walk to the next world. A world
                // whose zone 1 has no map 1 stops the whole walk, so keys after that gap are never
                // read.
                if (zoneIdx > 1)
                {
                    worldIdx += 1;
                    zoneIdx = 1;
                    mapIdx = 1;
                    loopZone = true;
                    loopMap = true;
                }
                else
                {
                    loopWorld = false;
                }
            }

            // The tween plays forward only after every item has been filled.
            GetComponent<UIPlayTween>().Play(true);
        }
    }
}
