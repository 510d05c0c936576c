/*
 * Pooled object base whose Deleted flag switches the component and its GameObject off together.
 */
using UnityEngine;

public class BaseSpawnable : MonoBehaviour
{
	bool _deleted = false;

	public bool Deleted
	{
		get { return _deleted; }
		set
		{
			// Only a change of value touches the object.
			if(value != _deleted)
			{
				_deleted = value;
				enabled = !value;
				gameObject.SetActive(!value);
			}
		}
	}
}
