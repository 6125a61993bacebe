/*
 * Base for popups that animate in when enabled and tidy up when disabled. Awake caches a scale
 * animator, every scroll view and the grids under them, then calls Initialize. OnEnable raises a
 * shared background beneath the popup's widgets and starts PoppingUI. PoppingUI registers the
 * popup with PlayInfomation and runs a scale or slide animation, then sets poppingFinished and
 * calls PoppingUIFinished. OnDisable releases the background through a static per-sprite count and
 * unregisters the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class PopupUIBase : MonoBehaviour
{
	public enum EPopupEventType
	{
		POPPING,
		MOVE_UP,
		MOVE_DOWN,
		MOVE_LEFT,
		MOVE_RIGHT,
		NONE
	}

	[SerializeField]
	protected UISprite _backGround;

	[SerializeField]
	protected EPopupEventType _popupEventType;

	/// <summary>
	/// Depth before OnEnable lowered it; OnDisable puts it back.
	/// </summary>
	private int _oldBackGroundDepth;

	//이동 효과를 위해 백업
	private Vector3 _originLocalPos;

	RuntimeChangeScale _scaler;
	
	/// <summary>
	/// False while an animation runs; set true just before PoppingUIFinished is called.
	/// </summary>
	public bool poppingFinished { get; private set; }
	public virtual bool isBackButtonAction { get { return true; } }

	protected abstract void ClosePopup();

	BetterList<UIScrollView> _scrollViews = new BetterList<UIScrollView>();
	BetterList<UIGrid> _grids = new BetterList<UIGrid>();

	void Awake()
	{
		_originLocalPos = this.transform.localPosition;

		_scaler = this.GetComponent<RuntimeChangeScale>();
		if(_scaler == null)
		{
			_scaler = this.gameObject.AddComponent<RuntimeChangeScale>();
		}

		_scrollViews.Clear();
		FindComponent<UIScrollView>(gameObject, ref _scrollViews);
		
		_grids.Clear();
		for(int i = 0; i < _scrollViews.size; ++i)
		{
			// Grids are searched only under scroll views, and FindComponent also checks the scroll
			// view object itself.
			FindComponent<UIGrid>(_scrollViews[i].gameObject, ref _grids);
		}
		
		// Called last so overrides can use the scaler and the cached lists.
		Initialize();
	}

	void OnEnable()
	{
		if(_backGround != null)
		{
			_oldBackGroundDepth = _backGround.depth;
			_backGround.gameObject.SetActive(true);
			ChangeBackGroundDepth();

			// Counts popups showing the same background sprite. Example: two popups share it and
			// the count goes 1, then 2; closing one leaves 1 and the background stays visible,
			// while closing the other reaches 0, removes the key and hides it.
			if(!backGroundShowCount.ContainsKey(_backGround))
			{
				backGroundShowCount.Add(_backGround, 1);
			}
			else
			{
				backGroundShowCount[_backGround]++;
			}
		}

		StartCoroutine(PoppingUI());
	}

	void OnDisable()
	{
		if(_backGround != null)
		{
			int showCount = 0;
			if(backGroundShowCount.ContainsKey(_backGround))
			{
				// Clamped at 0; a sprite with no entry is treated as count 0 and hidden.
				showCount = Mathf.Max(backGroundShowCount[_backGround] - 1, 0);
				backGroundShowCount[_backGround] = showCount;
			}

			if(showCount == 0)
			{
				backGroundShowCount.Remove(_backGround);
				_backGround.gameObject.SetActive(false);
			}

			_backGround.depth = _oldBackGroundDepth;
		}

		if(!SingletonBase<PlayInfomation>.isQuitting)
		{
			SingletonBase<PlayInfomation>.Instance.RemovePopupUI(this);
		}
	}

	protected virtual void Initialize()
	{

	}

	protected virtual void PoppingUIFinished()
	{
	}

	/// <summary>
	/// Back-key entry point: subclasses that refuse the back key through isBackButtonAction never
	/// reach ClosePopup.
	/// </summary>
	public void PopupUIClose()
	{
		if(isBackButtonAction)
		{
			ClosePopup();
		}
	}

	protected IEnumerator PoppingUI()
	{
		SingletonBase<PlayInfomation>.Instance.AddPopupUI(this);
		
		if(_popupEventType == EPopupEventType.NONE)
		{
			yield return new WaitForEndOfFrame();

			poppingFinished = true;
			
			PoppingUIFinished();
		}
		else
		{
			this.poppingFinished = false;
			
			if(_popupEventType == EPopupEventType.POPPING)
			{
				// Stopping by name first leaves a single running copy of the animation.
				StopCoroutine("PopEventUI");
				StartCoroutine("PopEventUI");
			}
			else if(_popupEventType == EPopupEventType.MOVE_UP
			 || _popupEventType == EPopupEventType.MOVE_DOWN
			 || _popupEventType == EPopupEventType.MOVE_LEFT
			 || _popupEventType == EPopupEventType.MOVE_RIGHT)
			{
				StopCoroutine("MovingEventUI");
				StartCoroutine("MovingEventUI");
			}
		}
	}
	
	protected IEnumerator PopEventUI()
	{
		this.transform.localScale = new Vector3(0.7f, 0.7f, 1f);

		yield return new WaitForEndOfFrame();

		if(_scaler != null)
		{
			// Two awaited Play calls, toward 1.1 and then 1.0, after starting at 0.7 scale.
			_scaler.Play(1.1f, 0.07f);
			while(_scaler.playing)
			{
				yield return null;
			}
			_scaler.Play(1.0f, 0.05f);
			while(_scaler.playing)
			{
				yield return null;
			}
		}
		else
		{
			this.transform.localScale = Vector3.one;
		}

		// Scroll springs are stopped and grids repositioned only after the animation settles.
		if(_scrollViews != null && _grids != null)
		{
			for(int i = 0; i < _scrollViews.size; ++i)
			{
				_scrollViews[i].DisableSpring();
			}

			for(int i = 0; i < _grids.size; ++i)
			{
				_grids[i].Reposition();
			}
		}

		poppingFinished = true;
		
		PoppingUIFinished();
	}
	
	protected IEnumerator MovingEventUI()
	{
		// The axis that does not move starts at speed 1. On its first step it passes the origin by
		// deltaTime, is clamped back and zeroed, so only the chosen axis keeps moving.
		float speedX = 1f;
		float speedY = 1f;

		Vector3 currentLocalPos = _originLocalPos;

		if(_popupEventType == EPopupEventType.MOVE_UP)
		{
			speedY = -2000f;
			// Start values are absolute, not offsets from the origin. Example: MOVE_UP with origin
			// y 0 starts at y 200 and moves -2000 per second, about 33 per frame at 60 fps, so it
			// reaches 0 in about 0.1 s.
			currentLocalPos.y = 200f;
		}
		else if(_popupEventType == EPopupEventType.MOVE_DOWN)
		{
			speedY = 2000f;
			currentLocalPos.y = -200f;
		}
		else if(_popupEventType == EPopupEventType.MOVE_LEFT)
		{
			speedX = 2000f;
			currentLocalPos.x = -200f;
		}
		else if(_popupEventType == EPopupEventType.MOVE_RIGHT)
		{
			speedX = -2000f;
			currentLocalPos.x = 200f;
		}

		this.transform.localPosition = currentLocalPos;
		yield return new WaitForEndOfFrame();

		while(speedX != 0f || speedY != 0f)
		{
			currentLocalPos.x += Time.deltaTime * speedX;
			currentLocalPos.y += Time.deltaTime * speedY;

			// Overshoot is clamped to the origin and the speed zeroed, which ends the loop once
			// both axes are zero.
			if(speedX < 0f && currentLocalPos.x < _originLocalPos.x
			   || speedX > 0f && currentLocalPos.x > _originLocalPos.x)
			{
				currentLocalPos.x = _originLocalPos.x;
				speedX = 0f;
			}

			if(speedY < 0f && currentLocalPos.y < _originLocalPos.y
			   || speedY > 0f && currentLocalPos.y > _originLocalPos.y)
			{
				currentLocalPos.y = _originLocalPos.y;
				speedY = 0f;
			}

			this.transform.localPosition = currentLocalPos;

			yield return null;
		}

		yield return null;

		if(_scrollViews != null && _grids != null)
		{
			for(int i = 0; i < _scrollViews.size; ++i)
			{
				_scrollViews[i].DisableSpring();
			}
			
			for(int i = 0; i < _grids.size; ++i)
			{
				_grids[i].Reposition();
			}
		}

		poppingFinished = true;
		
		PoppingUIFinished();
	}

	static private Dictionary<UISprite, int> backGroundShowCount = new Dictionary<UISprite, int>();

	void FindComponent<T>(GameObject parent, ref BetterList<T> list) where T : Component
	{
		var t = parent.GetComponent<T>();
		if(t != null)
		{
			list.Add(t);
		}
		
		for(int i = 0; i < parent.transform.childCount; ++i)
		{
			FindComponent<T>(parent.transform.GetChild(i).gameObject, ref list);
		}
	}

	private void ChangeBackGroundDepth()
	{
		// Places the background one below the lowest widget depth under this popup. Example:
		// widget depths 5, 3 and 10 give 2.
		int depth = int.MaxValue;
		FindMinDepth(this.gameObject, ref depth);
		
		_backGround.depth = depth;
	}
	
	private void FindMinDepth(GameObject parent, ref int depth)
	{
		UIWidget parentWidget = parent.GetComponent<UIWidget>();
		if(parentWidget != null)
		{
			if(parentWidget.depth <= depth)
			{
				depth = parentWidget.depth-1;
			}
		}
		
		for(int i = 0; i < parent.transform.childCount; ++i)
		{
			Transform t = parent.transform.GetChild(i);
			if(t != null)
			{
				FindMinDepth(t.gameObject, ref depth);
			}
		}
	}
}
