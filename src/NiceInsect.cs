using UnityEngine;

public class NiceInsect : MonoBehaviour {
    public float lifeTime;
    public float currentTime;

	/// <summary>
	/// Reset the remaining life time.
	/// </summary>
	private void OnEnable () {
        currentTime = lifeTime;
	}
	
	/// <summary>
	/// Count down the life time, unless it is -1, and send the insect off-screen when it runs out.
	/// </summary>
	private void Update () {
		if (lifeTime == -1)
            return;
        if (GetComponent<Insect>().paused)
            return;
        currentTime -= Time.deltaTime;
        if (currentTime <= 0)
        {
            GetComponent<Insect>().behavior_script.ForceExitOffScreen();
            enabled = false;
            return;
        }
	}

    /// <summary>
    /// Get the ration of the decreasing time to determine the color of NiceInsect heart.
    /// </summary>
    /// <returns>float representing a ratio.</returns>
    public float GetRatio()
    {
        return currentTime / lifeTime;
    }
}
