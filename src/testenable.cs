/*
 * Logs this object's name whenever the component is enabled or disabled.
 */
using UnityEngine;

public class testenable : MonoBehaviour
{
	private void OnEnable()
	{
		Debug.Log("===" + base.name + " has been enabled ===");
	}

	private void OnDisable()
	{
		Debug.Log("===" + base.name + " has been disabled ===");
	}
}
