/*
 * Pre-creates inactive copies of a prefab as children of this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
	public GameObject _prefab;
	public int _size = 10;
	public List<GameObject> _pool = new List<GameObject>();

	public void Init()
	{
		// Only tops the pool up to _size, so a second call adds nothing; copies keep their local
		// transforms under this parent.
		while (_pool.Count < _size)
		{
			GameObject obj = Instantiate(_prefab);
			obj.transform.SetParent(transform, false);
			obj.SetActive(false);
			_pool.Add(obj);
		}
	}
}
