/*
 * Runs one scrolling background layer: a tiled sprite moved in a repeating loop by a
 * RuntimeChangePosition, plus decoration copies and random scenery objects. InitStageLayer
 * measures the layer width, triples the sprite, copies decorations one and two widths to the
 * right, lays out every random object pool on a shared mover and starts the repeat move. While the
 * layer moves, the position callback shifts the mover by the same step, and about once per second
 * of callbacks it recycles objects, pulls the mover back near the origin and re-sorts depths.
 * OnEnable and OnDisable attach and detach that callback, and disabling also clears every random
 * object's pool and the active lists.
 */
using UnityEngine;
using Boolean = System.Boolean;
using System.Collections.Generic;
using tallevex;

public class StageLayer : MonoBehaviour {
	[SerializeField]	private Boolean 			_baseLayer;
	/// <summary>
	/// Scales the run speed for this layer, both at start from GameSetting's defaultRunSpeed and in
	/// SetLayerMoveSpeed.
	/// </summary>
	[SerializeField]	private	float				_moveSpeedRate = 1.0f;
	private tk2dTiledSprite 	_layerSprite;
	[SerializeField]	private	GameObject[]		_decoObjects;
	[SerializeField]	private	RandomObject[]		_randomObjects;
	
	private	RuntimeChangePosition	_layerMover;
	private float		_layerWidth;
	/// <summary>
	/// Previous moveOffset X, used to turn the mover's running offset into a per-update step.
	/// </summary>
	private float		_oldMoveOffsetX;
	private float		_frontObjectBaseDepth;
	private float		_backObjectBaseDepth;
	/// <summary>
	/// Shared parent of all random objects, so that moving it moves them all at once.
	/// </summary>
	private	GameObject	_randomObjectMover;
	/// <summary>
	/// Seconds left until the next recycle and depth pass. It counts down only while the position
	/// callback fires.
	/// </summary>
	private	float		_randomObjectCheckSec = 1;
	private	Vector3		_randomObjectMovePos = Vector3.zero;
		
	/// <summary>
	/// Active random objects split by side. Both lists are rebuilt from every RandomObject on each
	/// check pass and feed the depth sort and the position reset.
	/// </summary>
	private	List<Tuple<GameObject, float>>	_activeFrontRandomGO;
	private	List<Tuple<GameObject, float>>	_activeBackRandomGO;
	
	public Boolean 	baseLayer		{ get { return _baseLayer; } }
	
	public float 	layerWidth { get { return _layerWidth; } }
	public Boolean	IsLayerMoving	{ get { return _layerMover.playing; } }
	
	void Awake() {
		_layerSprite = this.GetComponent<tk2dTiledSprite>();
		_layerMover = this.GetComponent<RuntimeChangePosition>();
	}
	
	void OnEnable()
	{
		_layerMover.OnPosUpdatePosition += OnPostUpdateLayerPosition;
	}
	
	void OnDisable()
	{
		_layerMover.OnPosUpdatePosition -= OnPostUpdateLayerPosition;
		if(_randomObjects != null)
		{
			for(int i=0; i < _randomObjects.Length; ++i)
			{
				if(_randomObjects[i] != null)
				{
					_randomObjects[i].ClearData();
				}
			}
		}
		if(_activeFrontRandomGO != null)
		{
			_activeFrontRandomGO.Clear();
		}
		if(_activeBackRandomGO != null)
		{
			_activeBackRandomGO.Clear();
		}
	}
	
	// Layer가 이동하고있을때 랜덤오브젝트들 이동시키기
	private	void OnPostUpdateLayerPosition(Vector2 moveOffset)
	{
		if(_randomObjectMover != null)
		{
			// A negative step, as when the offset wraps, is made positive by adding one layer
			// width. For example, width 20, old 19.5 and new 0.3 give -19.2 + 20 = 0.8, and the
			// mover then moves 0.8 left.
			float posOffsetX = moveOffset.x - _oldMoveOffsetX;
			if(posOffsetX < 0) posOffsetX += _layerWidth;
			
			_oldMoveOffsetX = moveOffset.x;
			
			_randomObjectMovePos = _randomObjectMover.transform.position;
			_randomObjectMovePos.x -= posOffsetX;
			_randomObjectMover.transform.position = _randomObjectMovePos;
			
			_randomObjectCheckSec -= Time.deltaTime;
			if(_randomObjectCheckSec <= 0)
			{
				_randomObjectCheckSec = 1;
				
				// Once the mover has drifted more than 5 units, its X is added to each active
				// object and the mover returns to 0. Because the objects are its children, their
				// world positions end where they were. This uses the lists from the previous pass,
				// before they are cleared.
				if(Mathf.Abs(_randomObjectMovePos.x) > 5)
				{
					RandomObjectPosReset(_randomObjectMovePos.x);
					
					_randomObjectMovePos.x = 0;
					_randomObjectMover.transform.position = _randomObjectMovePos;
				}
				
				if(_activeFrontRandomGO != null)
					_activeFrontRandomGO.Clear();
				if(_activeBackRandomGO != null)
					_activeBackRandomGO.Clear();
				
				// Each check may retire one object and add one replacement, then returns that
				// RandomObject's whole active list, which is copied into the list for its side.
				for(int i=0; i < _randomObjects.Length; ++i)
				{
					if(_randomObjects[i] != null)
					{
						// 오브젝트 위치값 체크해 옆으로 옮기기 후 활성 오브젝트 리스트 리턴
						List<Tuple<GameObject, float>> activeRandomObjectList = _randomObjects[i].RandomObjectCheck();
						
						if(_randomObjects[i].frontLayer)
						{
							_activeFrontRandomGO.AddRange(activeRandomObjectList);
						}
						else
						{
							_activeBackRandomGO.AddRange(activeRandomObjectList);
						}
					}
				}
				
				RandomObjectDepthUpdate();
			}
		}
	}	

	public void InitStageLayer()
	{
		// 레이어 정보 생성
		Bounds layerBound = _layerSprite.GetUntrimmedBounds();
		// The width is measured before the sprite is tripled, so it is one tile span, and that
		// span is the loop distance.
		_layerWidth = layerBound.max.x - layerBound.min.x;
		
		// 레이어 사이즈(사용하지 않는 배경도 그려지는 문제) 3배로 수정
		_layerSprite.dimensions = new Vector2(_layerSprite.dimensions.x * 3, _layerSprite.dimensions.y);
		
		// 레이어에 보이는 꾸밈형 게임오브젝트 Instantiate
		if(_decoObjects != null)
		{
			// Each decoration gets two copies, at one and at two layer widths to the right, one
			// for each extra span of the tripled sprite.
			for(int i=0; i<_decoObjects.Length; i++){
				if(_decoObjects[i] != null){
					// 레이어 양옆에 생성 후 레이어의 자식으로
					Vector3 objectPos = _decoObjects[i].transform.position;
					objectPos.x += layerWidth;
					GameObject newGo = GameUtil.SafeInstantiate(_decoObjects[i], true, gameObject);
					newGo.transform.position = objectPos;
					
					objectPos.x += layerWidth;
					newGo = GameUtil.SafeInstantiate(_decoObjects[i], true, gameObject);
					newGo.transform.position = objectPos;
				}
			}
		}
		
		// 랜덤 오브젝트 활성화
		if(_randomObjects != null && _randomObjects.Length > 0)
		{
			// Each random object type places its first instance within [offset, offset + 1] of the
			// origin, and the offset grows by 0.5 per type. So the first type starts between 0 and
			// 1, and the second between 0.5 and 1.5.
			float appearFirstObjectOffsetX = 0;
			
			// 랜덤오브젝트들을 함께 움직이게 만들 게임오브젝트 생성
			_randomObjectMover = GameUtil.EmptyGameObjectInstantiate(true, transform.parent.gameObject);
			for (int i=0; i<_randomObjects.Length; i++)
			{
				if(_randomObjects[i] != null)
				{
					// 랜덤오브젝트값 타당성 체크 및 초기화
					_randomObjects[i].InitRandomObject(_randomObjectMover, _layerWidth, transform.position.z);
					
					if(_randomObjects[i].frontLayer)
					{
						// Every random object on the same side overwrites this, so the last one on
						// that side sets the base depth for all of that side's sorting.
						_frontObjectBaseDepth = _randomObjects[i].objectBaseDepth;
						
						if(_activeFrontRandomGO == null)
							_activeFrontRandomGO = new List<Tuple<GameObject, float>>();
							
						// With the off-screen check off, objects are laid out from near the
						// origin, and the loop goes on until the pool has no free object, so the
						// whole pool is placed at start.
						Tuple<GameObject, float>	activeRandomObject = _randomObjects[i].AppearNextRandomObject(false, appearFirstObjectOffsetX, appearFirstObjectOffsetX+1);
						while(activeRandomObject != null)
						{
							_activeFrontRandomGO.Add(activeRandomObject);
							
							activeRandomObject = _randomObjects[i].AppearNextRandomObject(false);
						}
					}
					else
					{
						_backObjectBaseDepth = _randomObjects[i].objectBaseDepth;
						
						if(_activeBackRandomGO == null)
							_activeBackRandomGO = new List<Tuple<GameObject, float>>();
						
						Tuple<GameObject, float>	activeRandomObject = _randomObjects[i].AppearNextRandomObject(false, appearFirstObjectOffsetX, appearFirstObjectOffsetX+1);
						while(activeRandomObject != null)
						{
							_activeBackRandomGO.Add(activeRandomObject);
							
							activeRandomObject = _randomObjects[i].AppearNextRandomObject(false);
						}
					}
					
					appearFirstObjectOffsetX += 0.5f;
				}
			}
			
			RandomObjectDepthUpdate();
		}
		
		// 시작 포지션 초기화 및 레이어 움직일 스피드 만큼 repeat 렉없이 이동하기
		Vector2 startPos = _layerSprite.transform.position;
		// The start X is forced to 0, and the repeat move travels one layer width to the left at
		// the rate times defaultRunSpeed.
		startPos.x = 0;
		Vector2 movePos = new Vector2(-layerWidth, 0);
		_layerMover.InitPlayRepeat(startPos, movePos, new Vector2(_moveSpeedRate * GameSetting.Instance.defaultRunSpeed, 0));
	}
	
	public void SetLayerMoveSpeed(float moveSpeed) {
		// Speed changes are ignored while the object is inactive.
		if(gameObject.activeInHierarchy){
			_layerMover.ChangeSpeed(new Vector2(_moveSpeedRate * moveSpeed, 0));
		}
	}
			
	public void LayerMoveStart(bool firstStart)
	{
		if(_layerSprite != null && gameObject.activeInHierarchy){
			// On a first start the layer is put back at X = 0 before repeating. Otherwise the
			// mover resumes from its current state.
			if(firstStart){
				Vector2 startPos = _layerSprite.transform.position;
				startPos.x = 0;
				_layerMover.PlayRepeat(startPos);
			}
			else _layerMover.PlayRepeat();
		}
	}
	public void LayerMoveStart(float distance)
	{
		if(_layerSprite != null && gameObject.activeInHierarchy){
			_layerMover.PlayRepeat(distance);
		}
	}
	
	public void LayerMoveStop(bool stopDirectly)
	{
		if(_layerSprite != null && gameObject.activeInHierarchy){
			_layerMover.StopRepeat(stopDirectly);
		}
	}
	
	// 리스트에 있는 Y축 오름 차순대로 Z축 정렬 - Y는 낮을 수록 앞으로
	private int SortLowDepth(Tuple<GameObject, float> p1, Tuple<GameObject, float> p2)
	{
		if (p1.Item1.transform.position.y < p2.Item1.transform.position.y)
		{
			return -1;
		}
		else if (p1.Item1.transform.position.y > p2.Item1.transform.position.y)
		{
			return 1;
		}
		return 0;
	}
	
	// 리스트에 있는 Y축 내림 차순대로 Z축 정렬 - Y는 높을 수록 앞으로
	private int SortHighDepth(Tuple<GameObject, float> p1, Tuple<GameObject, float> p2)
	{
		if (p1.Item1.transform.position.y < p2.Item1.transform.position.y)
		{
			return 1;
		}
		else if (p1.Item1.transform.position.y > p2.Item1.transform.position.y)
		{
			return -1;
		}
		return 0;
	}
	
	// 랜덤 생성 오브젝트 깊이(Z) 업데이트
	private void RandomObjectDepthUpdate()
	{
		// 앞쪽 레이어 랜덤오브젝트 깊이(Z)값 업데이트
		if(_activeFrontRandomGO != null && _activeFrontRandomGO.Count > 0)
		{
			// Front objects are sorted by Y, highest first, and given z = base - i, while back
			// objects are sorted lowest first and given base + i. Either way, lower Y ends with
			// smaller z. For example, a front base of 4 and Ys of 2, 1 and 0 give z values of 4, 3
			// and 2.
			_activeFrontRandomGO.Sort(SortHighDepth);
			for(int i=0; i < _activeFrontRandomGO.Count; ++i)
			{
				Vector3 objectPos = _activeFrontRandomGO[i].Item1.transform.position;
				objectPos.z = _frontObjectBaseDepth - i;
				_activeFrontRandomGO[i].Item1.transform.position = objectPos;
			}
		}
		
		// 뒤쪽 레이어 랜덤오브젝트 깊이(Z)값 업데이트
		if(_activeBackRandomGO != null && _activeBackRandomGO.Count > 0)
		{
			_activeBackRandomGO.Sort(SortLowDepth);
			for(int i=0; i < _activeBackRandomGO.Count; ++i)
			{
				Vector3 objectPos = _activeBackRandomGO[i].Item1.transform.position;
				objectPos.z = _backObjectBaseDepth + i;
				_activeBackRandomGO[i].Item1.transform.position = objectPos;
			}
		}
	}
	
	// 랜덤 오브젝트 위치 리셋
	private void RandomObjectPosReset(float resetOffset)
	{
		// 앞쪽 레이어 랜덤오브젝트들 X위치값 리셋
		if(_activeFrontRandomGO != null && _activeFrontRandomGO.Count > 0)
		{
			// resetOffset is the mover's X, added to each object just before the mover goes back
			// to 0.
			for(int i=0; i < _activeFrontRandomGO.Count; ++i)
			{
				Vector3 objectPos = _activeFrontRandomGO[i].Item1.transform.position;
				objectPos.x += resetOffset;
				_activeFrontRandomGO[i].Item1.transform.position = objectPos;
			}
		}
		
		// 뒤쪽 레이어 랜덤오브젝트들 X위치값 리셋
		if(_activeBackRandomGO != null && _activeBackRandomGO.Count > 0)
		{
			for(int i=0; i < _activeBackRandomGO.Count; ++i)
			{
				Vector3 objectPos = _activeBackRandomGO[i].Item1.transform.position;
				objectPos.x += resetOffset;
				_activeBackRandomGO[i].Item1.transform.position = objectPos;
			}
		}
	}
}
