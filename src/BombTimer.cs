using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BombTimer : MonoBehaviour
{
    private GEAnim _a;
    private Text _t;
    private Vector3 _s;

    // Use this for initialization
    void Start ()
    {
	    _s = transform.position;
	    _a = GetComponent<GEAnim>();
	    _t = GetComponent<Text>();
        _t.text = "3";
	    _a.MoveOut();
	    StartCoroutine("Timer");
    }

    private IEnumerator Timer()
    {
        yield return new WaitForSeconds(1f);
        _t.text = "2";
	    transform.position = _s;
	    _a.MoveOut();
	    yield return new WaitForSeconds(1f);
        _t.text = "1";
        transform.position = _s;
        _a.MoveOut();
	    yield return new WaitForSeconds(1.20f);
	    Destroy(gameObject);
    }
}
