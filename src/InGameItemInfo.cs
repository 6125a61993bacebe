/// <summary>
/// The in-game item in use (the auto-play item): its type, percentage value and uses left.
/// </summary>
public class InGameItemInfo {
	public TypeDef.EInGameItemType itemType;
	public int value;
	public int count;
}
