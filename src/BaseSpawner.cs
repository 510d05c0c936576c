/*
 * Fixed-size pool of T built from one prefab and parented under a per-type root inside a shared
 * Spawners object. Live items occupy the slots below _last. Allocate hands out the next slot, and
 * Update moves items marked Deleted past _last for reuse.
 */
using UnityEngine;

public class BaseSpawner<T> where T : BaseSpawnable
{
	int _capacity;
	GameObject _prefab;

	int _last = 0;
	T[] _col;

	GameObject _root;

	public BaseSpawner(int capacity, GameObject prefab)
	{
		var spawners = GameObject.Find("Spawners");
		if(spawners == null) spawners = new GameObject("Spawners");
		_root = new GameObject("Spawner<" + typeof(T) + ">");
		_root.transform.parent = spawners.transform;
		_root.transform.localScale = new Vector3(1f, 1f,1f);

		_last = 0;
		_prefab = prefab;
		_capacity = capacity;
		_col = new T[capacity];
		
		
		// Prefills ten percent of capacity, rounded up: capacity 50 makes 5 objects and capacity
		// 15 makes 2. Other slots are filled on demand.
		for(var i=0; i < capacity*0.1f; i++)
		{
			_col[i] = newObject();
		}
		
	}

	T newObject()
	{
		var go = (GameObject)GameObject.Instantiate(_prefab);
		var item = go.GetComponent<T>();

		go.transform.parent = _root.transform;
		go.name = _prefab.name;
		
		// New items start deleted and inactive.
		item.Deleted = true;


		return item;
	}

	public T Allocate()
	{
		if(_last < _capacity)
		{
			var item = _col[_last];

			if(item == null)
			{
				item = newObject();
				_col[_last] = item;
			}

			item.Deleted = false;
			_last += 1;
			return item;
		}
		else
		{
			// When the pool is full, slot 0 is handed out again and the pool does not grow.
			var item = _col[0];
			item.Deleted = false;

			return item;
		}
	}

	public void Update()
	{
		int i=0;
		var col = _col;

		while(i < _last)
		{
			var item = col[i];

			// Swaps a deleted item with the last live one and rechecks slot i, e.g. live A,
			// B(deleted), C becomes A, C, B with _last 2.
			if(item.Deleted)
			{
				_last -= 1;

				if(_last > 0)
				{
					col[i] = col[_last];
					col[_last] = item;
				}
			}
			else
			{
				i+=1;
			}
		}
	}

	public int Capacity { get { return _capacity; } }
	public int Count { get { return _last; } }
	public GameObject Prefab { get { return _prefab; } }
	public GameObject Root { get { return _root; } }
}
