/*
 * Fills a guardian item button's frame, icon, grade sprite and name from table data, and ignores
 * clicks until its scale-in animation finishes. ItemShow activates the object and starts a
 * coroutine that sets the ready flag once the tween stops. OnSelectItem then forwards the stored
 * guardian info to the detail UI.
 */
using UnityEngine;
using System.Collections;

public class GuardianDetailButton : MonoBehaviour 
{
	[SerializeField]
	private TweenScale _scaler;

	[SerializeField]
	private UISprite _itemBase;
	[SerializeField]
	private UISprite _itemIcon;
	[SerializeField]
	private UISprite _gradeLevelImage;
	[SerializeField]
	private UILabel _itemName;

	private GuardianDetail _guardianDetail = null;
	private bool _selectReady = false;
	private TypeDef.GuardianInfo _guardianInfo;

	public void SetData(TypeDef.GuardianInfo guardianInfo, GuardianDetail detailUI)
	{
		_guardianDetail = detailUI;
		// If the table lookup returns null, nothing changes, including the stored info that a
		// later click would send.
		TableDataDef.GuardianData data = SingletonBase<global::DataManager>.Instance.guardianLiteralTable[ guardianInfo.itemData.id ];
		if ( data != null ) 
		{
			_guardianInfo = guardianInfo;
			string itemBaseSpriteName	= "ItemDetail_Frame_01";
			if ( data.rare == 1 ) 
			{
				itemBaseSpriteName		= "ItemDetail_Frame_Material_01";
			}
			
			_itemBase.spriteName		= itemBaseSpriteName;
			_itemIcon.spriteName		= data.detailIcon;
			// For example, grade 3 with rare 1 gives "Common_IconGrade3Rare"; any other rare value
			// drops the suffix.
			_gradeLevelImage.spriteName	= string.Format( "Common_IconGrade{0}{1}", data.grade, data.rare == 1 ? "Rare" : string.Empty );
			_gradeLevelImage.MakePixelPerfect();
			_itemName.text				= SingletonBase<global::DataManager>.Instance.stringTable[ data.nameID ];
		}
	}
	
	
	#region btn_event
	/// <summary>
	/// 아이템 버튼 선택시 이벤트
	/// </summary>
	public void OnSelectItem()
	{
		if ( _selectReady )
		{
			if ( _guardianDetail != null )
			{
			   	_guardianDetail.SelectGetItemButton( _guardianInfo );
			}
		}
	}
	#endregion
	
	/// <summary>
	/// 버튼 등장 애니메이션
	/// </summary>
	public void ItemShow()
	{
		// Cleared first so that clicks during the animation are ignored.
		_selectReady = false;
		gameObject.SetActive( true );
		StartCoroutine( ShowAnimation() );
	}

	private IEnumerator ShowAnimation()
	{
		_scaler.ResetToBeginning();
		_scaler.PlayForward();
		
		// Polls once per frame, treating the tween becoming disabled as the sign that it has
		// finished.
		while ( _scaler.enabled )
		{
			yield return null;
		}
		_selectReady = true;
	}
}
