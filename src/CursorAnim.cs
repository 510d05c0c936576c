/*
 * Tutorial pointer that keeps sliding downward. Set places the start point just right of and below
 * the target and the end point 0.4 below the target. Update then lerps between the two, restarting
 * about every second.
 */
using UnityEngine;

public class CursorAnim : MonoBehaviour
{
    private RectTransform rt;
    private Vector3 start, end;
    private float _lerp;

    // Use this for initialization
    void Start ()
    {
	    // Set writes through rt, so it needs Start to have run first.
	    if(rt == null)
        {
            rt = GetComponent<RectTransform>();
        }
	}

    public void Set(Vector3 pos)
    {
        _lerp = 0;

        start = pos;
        start.x += 0.1f;
        start.y -= 0.08f;
        end = start;
        // For pos (0,0), start is (0.1,-0.08) and end is (0.1,-0.4), a drop of 0.32.
        end.y = pos.y - 0.4f;

        rt.position = start;
    }

    // Update is called once per frame
    void Update () {
        _lerp += Time.deltaTime;

        // Once past 1, the lerp value wraps to 0, so the pointer jumps back to the start after
        // each sweep.
        if (_lerp > 1)
            _lerp = 0;

        rt.position = Vector3.Lerp(start, end, _lerp);
    }
}
