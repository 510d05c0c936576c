/*
 * Destroys its GameObject on Awake unless available is true at the index of the current
 * RuntimePlatform value.
 */
using System;
using UnityEngine;

public class AvailableOnPlatform : MonoBehaviour
{
	public bool[] available;

	private void Awake()
	{
		if (!this.available[(int)Application.platform])
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
