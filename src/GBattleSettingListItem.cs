/*
 * Holds one selectable row of a list: title, DP cost, used mark, selection highlight, and either a
 * disable reason or a purchase cost. SetData works out isDisable and isPurchasable and sets which
 * widgets are shown. OnSelect highlights the row and passes it to OnItemSelected. OpenDisable
 * unlocks a disabled or purchasable row.
 */
using UnityEngine;

public class GBattleSettingListItem : ListItemBase 
{
	[SerializeField]
	private UILabel _titleName;
	[SerializeField]
	private UILabel _needDP;

	[SerializeField]
	private UISprite _baseImage;
	[SerializeField]
	private UISprite _usedImage;
	[SerializeField]
	private UISprite _selectImage;

	[SerializeField]
	private UILabel _disableReason;
	[SerializeField]
	private CostUI _purchaseCost;

	public string itemID { get; private set; }
	public bool isDisable { get; private set; }	// 레벨 때문에 아에 구매도 못하는 상태일때 disable
	public bool isPurchasable { get; private set; } // diamond로 잠금을 해제 할수 있을때


	public void SetData(string id, string titleName, string needDP, bool used, string disableString, string cost)
	{
		itemID = id;
		_titleName.gameObject.SetActive(true);
		_titleName.text = titleName;

		_needDP.gameObject.SetActive(true);
		_needDP.text = needDP;

		_usedImage.gameObject.SetActive(used);
		_selectImage.gameObject.SetActive(false);

		isDisable = false;
		// Only null counts as enabled: an empty disableString still disables the row, and because
		// the next check uses IsNullOrEmpty, a row with an empty reason and a cost also becomes
		// purchasable.
		if (disableString == null)
		{
			_disableReason.gameObject.SetActive(false);
		}
		else
		{
			isDisable = true;
			_disableReason.gameObject.SetActive(true);
			_disableReason.text = disableString;
		}
		
		if(string.IsNullOrEmpty(cost) || !string.IsNullOrEmpty(disableString))
		{
			isPurchasable = false;
			_purchaseCost.gameObject.SetActive(false);
		}
		else 
		{
			// A purchasable row also counts as disabled until OpenDisable is called.
			isDisable = true;
			isPurchasable = true;
			_purchaseCost.gameObject.SetActive(true);
			_purchaseCost.SetCost(cost);
		}

		// Disabled rows turn gray and hide the DP; the title stays visible only when the row can
		// be bought.
		if (isDisable)
		{
			_baseImage.color = Color.gray;
			if (!isPurchasable)
			{
				_titleName.gameObject.SetActive(false);
			}
			_needDP.gameObject.SetActive(false);
		}
		else
		{
			_baseImage.color = Color.white;
		}
	}

	public void OnSelect()
	{
		// The highlight is shown even if no listener is attached.
		_selectImage.gameObject.SetActive(true);

		if (OnItemSelected != null)
		{
			OnItemSelected(this);
		}
	}

	public void SetUsed(bool used)
	{
		_usedImage.gameObject.SetActive(used);
	}

	public void Unselect()
	{
		_selectImage.gameObject.SetActive(false);
	}

	public void OpenDisable()
	{
		// Only disabled rows change: both flags are cleared and the normal look is restored.
		if (isDisable)
		{
			isDisable = false;
			isPurchasable = false;

			_disableReason.gameObject.SetActive(false);
			_purchaseCost.gameObject.SetActive(false);

			_baseImage.color = Color.white;

			_titleName.gameObject.SetActive(true);
			_needDP.gameObject.SetActive(true);
		}
	}
}
