using UnityEngine;

public class BGAnim : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 endPos;

    float startTime = 0f;

    public RectTransform rt;
    
    bool playing = false;

    public void LaunchAnim()
    {
        this.rt = GetComponent<RectTransform>();
        rt.localPosition = startPos;
        startTime = 0;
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
        
        startTime += Time.deltaTime;
        this.rt.localPosition = Vector3.Lerp(this.startPos, endPos, startTime);
        if (startTime > 1)
            playing = false;
    }
}
