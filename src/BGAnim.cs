/*
 * Slides this object's RectTransform from startPos to endPos over about one second after
 * LaunchAnim, stepping in Update; SetToEnd jumps straight to endPos.
 */
using UnityEngine;

public class BGAnim : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 endPos;

    float elapsedTime = 0f;

    public RectTransform rt;
    
    bool playing = false;

    public void LaunchAnim()
    {
        this.rt = GetComponent<RectTransform>();
        rt.localPosition = startPos;
        elapsedTime = 0;
        playing = true;
    }

    public void SetToEnd()
    {
        rt.localPosition = endPos;
    }

    void Update()
    {
        if(!playing)
            return;
        
        elapsedTime += Time.deltaTime;
        // elapsedTime is the Lerp fraction, so the move takes one second; Vector3.Lerp clamps
        // anything past 1 to endPos.
        this.rt.localPosition = Vector3.Lerp(this.startPos, endPos, elapsedTime);
        if (elapsedTime > 1)
            playing = false;
    }
}
