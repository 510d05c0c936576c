/*
 * Plays menu transitions with GEAnim: GoToModeSelect puts each mode button at its move-in start
 * and plays MoveIn, and BackFromSelectMode plays MoveOut.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionManager : MonoBehaviour {

    #region Delay
    [Header("Delay")]
    #endregion

    #region Home
    [Header("Home")]
    public GEAnim[] AnimToPlay;
    #endregion

    #region ModeSelect
    [Header("ModeSelect")]
    public GEAnim[] ButtonsMode;
    #endregion

	void Start () {
	}

	void Update () {

	}

    public void GoToModeSelect()
    {
        foreach (GEAnim g in ButtonsMode)
        {
            // Resetting first makes MoveIn start from BeginPos even after a MoveOut left the
            // button elsewhere.
            g.transform.localPosition = g.m_MoveIn.BeginPos;
            g.MoveIn();
        }
    }

    public void BackFromSelectMode()
    {
        foreach (GEAnim g in ButtonsMode)
        {
            g.MoveOut();
        }
    }
}
