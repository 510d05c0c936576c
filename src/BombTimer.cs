/*
 * Shows a 3-2-1 countdown on a UI Text and then destroys its own object. Start shows 3, plays the
 * GEAnim move-out and starts the coroutine. Each second the coroutine changes the digit, snaps the
 * object back to where it started and replays the move-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BombTimer : MonoBehaviour
{
    private GEAnim _anim;
    private Text _label;
    private Vector3 _startPosition;

    // Use this for initialization
    void Start ()
    {
	    _startPosition = transform.position;
	    _anim = GetComponent<GEAnim>();
	    _label = GetComponent<Text>();
        _label.text = "3";
	    _anim.MoveOut();
	    StartCoroutine("Timer");
    }

    private IEnumerator Timer()
    {
        yield return new WaitForSeconds(1f);
        _label.text = "2";
	    // Every digit's move-out starts from the position captured in Start, not from wherever the
	    // previous move-out left the object.
	    transform.position = _startPosition;
	    _anim.MoveOut();
	    yield return new WaitForSeconds(1f);
        _label.text = "1";
        transform.position = _startPosition;
        _anim.MoveOut();
	    yield return new WaitForSeconds(1.20f);
	    Destroy(gameObject);
    }
}
