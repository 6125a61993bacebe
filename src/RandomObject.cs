/*
 * Scatters one kind of scenery object across a scrolling layer, with random spacing, height and
 * scale, and tracks the pooled instances currently in use. InitRandomObject must run first,
 * because it creates the pool and the active list, picks the depth side and converts the height
 * range to world space. AppearNextRandomObject takes a free pooled object and places it a random
 * interval to the right of the last one placed. RandomObjectCheck, called periodically by the
 * layer, retires at most one object that has scrolled past the left edge and spawns its
 * replacement off screen.
 */
using System.Collections.Generic;
using UnityEngine;
using tallevex;

// 랜덤 생성 오브젝트 구조체
[System.Serializable]
public class RandomObject
{
	/// <summary>
	/// The height range starts as offsets from the prefab parent's Y, and InitRandomObject turns it
	/// into world values. The intervals are horizontal gaps between consecutive objects.
	/// </summary>
	[SerializeField]	private	GameObject	_randomObject;
	[SerializeField]	private float 			_heightMin;
	[SerializeField]	private float 			_intervalMin = 0.5f;
	[SerializeField]	private float 			_intervalMax = 1.0f;
	[SerializeField]	private float 			_heightMax = 0.5f;
	[SerializeField]	private float 			_scaleMin = 1.0f;
	[SerializeField]	private float 			_scaleMax = 1.0f;
	
	private float 			_layerWidth;
	private GameObject	_lastAppearObject;
	/// <summary>
	/// Pairs each active object with its width, which is also how far left of x = 0 it must go
	/// before it is retired.
	/// </summary>
	private List<Tuple<GameObject, float>>	_activeRandomGO;
	public 	bool			frontLayer				{ get; private set; }
	public 	float			objectBaseDepth		{ get; private set; }
	public 	GameObjectDataPool	randomObjectPool	{ get; private set; }
	
	public void ClearData()
	{
		if(_activeRandomGO != null)
		{
			_activeRandomGO.Clear();
		}
		if(randomObjectPool != null)
		{
			randomObjectPool.ClearData();
			randomObjectPool = null;
		}
	}
	
	// 현재 활동중인 오브젝트들 뒤로가기 체크
	public List<Tuple<GameObject, float>> RandomObjectCheck()
	{
		for(int i=0; i<_activeRandomGO.Count; ++i)
		{
			if(_activeRandomGO[i] != null && _activeRandomGO[i].Item1 != null)
			{
				// For example, an object 2 wide is retired once its X drops below -2. The break
				// means only one object is retired and replaced per call.
				if(_activeRandomGO[i].Item1.transform.position.x < -_activeRandomGO[i].Item2)
				{
					_activeRandomGO[i].Item1.SetActive(false);
						_activeRandomGO.RemoveAt(i);
						
					AppearNextRandomObject(true, _intervalMin, _intervalMax);
					break;
				}
			}
		}
		return _activeRandomGO;
	}
	
	public void InitRandomObject(GameObject objectParent, float layerWidth, float layerDepth)
	{
		// When the prefab is missing or _intervalMin is not positive, nothing is set up and the
		// pool stays null.
		if(_randomObject != null && _intervalMin > 0)
		{
			if(_intervalMin == 0) _intervalMin = (_intervalMax > 0 ? _intervalMax : 0.5f);
			if(_intervalMax < _intervalMin) _intervalMax = _intervalMin;
			
			// 생성 높이값 월드값으로 변경
			Transform prefabParent = _randomObject.transform.parent;
			_heightMin += prefabParent.transform.position.y;
			_heightMax += prefabParent.transform.position.y;
			
			_layerWidth = layerWidth;
			
			_activeRandomGO = new List<Tuple<GameObject, float>>();
			
			// 앞쪽 배경 체크 (카메라는 z축 0 기준)
			frontLayer = layerDepth > _randomObject.transform.position.z;
			
			// The base depth sits one unit from the layer on the object's side: layerDepth - 1 in
			// front, layerDepth + 1 behind.
			if(frontLayer) objectBaseDepth = layerDepth - 1;
			else objectBaseDepth = layerDepth + 1;
			
			// The template is moved to the origin and serves as the first reference, so the first
			// object lands at 0 plus an interval. The pool is sized for two layer widths at the
			// minimum gap, so a width of 20 and a gap of 0.5 give 80 objects.
			_lastAppearObject = _randomObject;
			_lastAppearObject.transform.position = Vector3.zero;
			
			// 한 페이지에서 나올 수 있는 가장 긴 수를 계산해서 생성
			randomObjectPool = new GameObjectDataPool((int)(layerWidth * 2 / _intervalMin), _randomObject, objectParent.transform);
		}
	}
	
	// intervalMin, intervalMax 값을 정확히 받았을 경우 스크린에 보이지 않게 위치 한번 생성(초기화 시)
	public Tuple<GameObject, float> AppearNextRandomObject(bool screenInCechk = true, float intervalMin = float.MinValue, float intervalMax = float.MinValue)
	{
		Tuple<GameObject, float> rVal = null;
		
		// When the pool gives no object, nothing is placed and null is returned. The initial fill
		// in StageLayer stops on this.
		GameObject newObject = randomObjectPool.UsablePoolData();
		
		if(newObject != null)
		{
			// float.MinValue marks an interval argument that was left out, and the serialized
			// range is used in its place.
			if(intervalMin == float.MinValue) intervalMin = _intervalMin;
			if(intervalMax == float.MinValue) intervalMax = _intervalMax;
			
			float objectScale = UnityEngine.Random.Range(_scaleMin, _scaleMax);
			float nowObjectWidth = _layerWidth;
			tk2dBaseSprite AppearObjectSprite = newObject.GetComponent<tk2dBaseSprite>();
			if(AppearObjectSprite != null)
			{
				Bounds objectBound = AppearObjectSprite.GetUntrimmedBounds();
				// The width is the untrimmed sprite width times the scale, plus a 0.1 margin.
				// Objects without a tk2d sprite count as one full layer width.
				nowObjectWidth = (objectBound.max.x - objectBound.min.x) * objectScale + 0.1f;
			}
			
			float appearXPos = _lastAppearObject.transform.position.x + UnityEngine.Random.Range(intervalMin, intervalMax);
			
			// When the check is on, X is raised so the object starts past the right edge. For
			// example, a layer width of 20 and an object width of 3 lift any X below 23 to 23.
			if(screenInCechk)	// 스크린 밖에 위치 시키기
				appearXPos = appearXPos < _layerWidth + nowObjectWidth ? _layerWidth + nowObjectWidth : appearXPos;
			
			Vector3 appearPos = new Vector3(appearXPos, UnityEngine.Random.Range(_heightMin, _heightMax), objectBaseDepth);
			
			newObject.SetActive(true);
			newObject.transform.position = appearPos;
			newObject.transform.localScale = new Vector3(objectScale, objectScale, 1);
			
			_lastAppearObject = newObject;
			
			rVal = Tuple.Create(newObject, nowObjectWidth);
			
			_activeRandomGO.Add(rVal);
		}
		
		return rVal;
	}
}
