using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inactive copies of one prefab under a parent. An inactive copy is free; a copy handed out moves
/// to the end of the list, so the first one is the one handed out longest ago.
/// </summary>
public class GameObjectDataPool {

	private List<GameObject> _pool = new List<GameObject>();

	public GameObjectDataPool(int poolSize, GameObject original, Transform parent = null) {
		for(int i = 0; i < poolSize; i++) {
			GameObject copy = Object.Instantiate(original);
			copy.transform.parent = parent;
			copy.SetActive(false);
			_pool.Add(copy);
		}
	}

	public GameObjectDataPool(int poolSize, Component original, Transform parent = null) : this(poolSize, original.gameObject, parent) {
	}

	/// <summary>
	/// An inactive copy, or null when none is free.
	/// </summary>
	public GameObject UsablePoolData() {
		for(int i = 0; i < _pool.Count; i++) {
			if(!_pool[i].activeSelf) {
				return HandOut(i);
			}
		}
		return null;
	}

	/// <summary>
	/// force: when none is free, the copy handed out longest ago is reused. activate: the copy is set active.
	/// </summary>
	public T UsablePoolData<T>(bool force = false, bool activate = false) where T : Component {
		GameObject copy = UsablePoolData();
		if(copy == null && force && _pool.Count > 0) {
			copy = HandOut(0);
		}
		if(copy == null) {
			return null;
		}
		if(activate) {
			copy.SetActive(true);
		}
		return copy.GetComponent<T>();
	}

	public void ClearData() {
		for(int i = 0; i < _pool.Count; i++) {
			// Copies may already be gone with their parent.
			if(_pool[i] != null) {
				Object.Destroy(_pool[i]);
			}
		}
		_pool.Clear();
	}

	private GameObject HandOut(int index) {
		GameObject copy = _pool[index];
		_pool.RemoveAt(index);
		_pool.Add(copy);
		return copy;
	}
}
