using UnityEngine;

/// <summary>
/// Base list: creates its rows from the row prefab under the grid once and forwards their selection.
/// </summary>
public class ListItemManager : MonoBehaviour {

	public delegate void ListItemSelected(ListItemBase listItem);

	public ListItemSelected OnListItemSelected;

	[SerializeField] private ListItemBase _itemPrefab;
	[SerializeField] private UIGrid _grid;
	[SerializeField] private UIScrollView _scrollView;

	protected ListItemBase[] _itemList;

	private Vector3 _startPosition;

	void Awake() {
		_startPosition = _scrollView.transform.localPosition;
	}

	public virtual int CreateItemList() {
		return 0;
	}

	public virtual void UpdateData() {
	}

	public void InitItem(bool updateData) {
		if(_itemList == null) {
			_itemList = new ListItemBase[CreateItemList()];
			for(int i = 0; i < _itemList.Length; i++) {
				ListItemBase item = Instantiate(_itemPrefab);
				item.transform.parent = _grid.transform;
				item.OnItemSelected = ItemSelected;
				_itemList[i] = item;
			}
			_grid.Reposition();
		}

		if(updateData)
			UpdateData();
	}

	public void ResetListPosition() {
		_scrollView.transform.localPosition = _startPosition;
		_grid.Reposition();
	}

	// Reads OnListItemSelected at tap time, so owners may set it after InitItem.
	private void ItemSelected(ListItemBase listItem) {
		if(OnListItemSelected != null)
			OnListItemSelected(listItem);
	}
}
