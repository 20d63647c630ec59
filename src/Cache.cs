/*
 * Keeps a pool of deactivated prefab copies parented to this object; Get takes from the top,
 * indexed by _count, and Set puts an object back there, while an empty pool instantiates a new
 * active copy.
 */
using UnityEngine;
using System.Collections.Generic;

// простая схема переиспользования предметов для оптимизации производительности
public class Cache : MonoBehaviour {

	[SerializeField]
	private int _amount;

	[SerializeField]
	private GameObject _prefab;

	private List<GameObject> _pool;

	private int _count;

	void Awake() {
		// _count is the index of the topmost free object; with _amount 3 it starts at 2, so Get
		// first returns _pool[2].
		_count = _amount - 1;

		_pool = new List<GameObject>();

		for (int i = 0; i < _amount; i++) {
			GameObject obj = Object.Instantiate(_prefab);
			obj.transform.parent = gameObject.transform;
			obj.name = _prefab.name;
			obj.SetActive(false);
			_pool.Add(obj);
		}
	}

	GameObject getNewObject() {
		GameObject obj = Object.Instantiate(_prefab);
		obj.name = _prefab.name;
		obj.SetActive(true);
		_pool.Add(obj);
		return obj;
	}

	public GameObject Get() {
		if (_count >= 0) {
			_count--;
			GameObject obj = _pool[_count + 1];
			obj.SetActive(true);
			return obj;
		}
		return getNewObject();
	}

	public void Set(GameObject obj) {

		obj.transform.parent = gameObject.transform;
		obj.SetActive(false);
		_count++;

		_pool[_count] = obj;
	}

	public GameObject prefab {
		get {
			return _prefab;
		}
	}

}
