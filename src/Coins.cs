/*
 * A coin bonus that fades out over three seconds and can fly along a cubic Bezier path set by
 * SetPoints. Update advances the fade and the path, and marks the Bonus deleted when time runs
 * out. TapBonus credits coins, spawns a floating +value label and also marks the bonus deleted.
 * The component disables itself once its Bonus is no longer of the Coins type.
 */
using UnityEngine;

public class Coins : BonusType {

	public SpriteRenderer body;
    public GameObject prefValue;

    private Vector2[] controlPoints;
    private float startAnim;

    void OnEnable(){
    	spawnTime = 0;
    }
    
    protected override void Pausing()
    {
    	return;
    }
    
    public void SetPoints(Vector2 _start, Vector2 _end){
        startAnim = 0;
        //Activating the vector path.
        controlPoints = new Vector2[4];
        controlPoints[0] = _start;
        controlPoints[3] = _end;
        // The inner control points sit a quarter of the way in from each end horizontally and 100
        // to 200 units above the higher endpoint, so the path arcs upward. From (0,0) to
        // (400,-200) they land at x 100 and 300.
        float topY = _start.y > _end.y ? _start.y : _end.y;
        if (_end.x < _start.x){
            controlPoints[1] = new Vector2(_start.x-(_start.x - _end.x)/4, Random.Range(topY+100, topY+200));
            controlPoints[2] = new Vector2(_end.x+(_start.x - _end.x)/4, Random.Range(topY+100, topY+200));
        } else {
            controlPoints[1] = new Vector2(_start.x+(_end.x - _start.x)/4, Random.Range(topY+100, topY+200));
            controlPoints[2] = new Vector2(_end.x-(_end.x - _start.x)/4, Random.Range(topY+100, topY+200));
        }
    }
    
	void Update()
    {
    	if (!GetComponent<Bonus>().type.Equals(GlobalEnums.eBonusType.Coins))
    	{
    		enabled = false;
    		return;
    	}
        if (paused)
        	return;
		spawnTime += Time.deltaTime;
        // The path advances only while the coin is above the end point's height.
        if (transform.localPosition.y > controlPoints[3].y){
            transform.localPosition = GetPoint(startAnim);
            // t grows by 5 per second, so the whole curve takes 0.2 seconds before GetPoint clamps
            // it at the end.
            startAnim += Time.deltaTime*5;
        }
		// Alpha falls linearly from 1 to 0 over three seconds; at 1.5 seconds it is 0.5.
		float alpha = (3 - spawnTime)/3;
		body.color = new Color(1, 1, 1, alpha);
		if (spawnTime >= 3)
            GetComponent<Bonus>().Deleted = true;
    }
    
    public override void TapBonus()
    {
        int count = 1;
        if (Globals.Instance.mode == GlobalEnums.eGameMode.Tutorial)
        {
            FindObjectOfType<Tutorial>().coins += 1;
        }
        else
        {
            // Outside the tutorial, the double_coins flag credits 2 instead of 1; in the tutorial,
            // 1 is always added to its own counter.
            count = Globals.Instance.double_coins ? 2 : 1;

            Globals.Instance.coins_count.val += count;
        }
        GameObject valueObject = Instantiate(prefValue);
        RectTransform valueRect = valueObject.GetComponent<RectTransform>();
        valueRect.SetParent(GameObject.Find("InGameUI").transform);
        valueRect.localScale = Vector3.one;
        Vector2 position = transform.position;
        position.x -= .01f;
        valueRect.transform.position = position;
        valueObject.GetComponent<CoinsValue>().Set(count);
        GetComponent<Bonus>().Deleted = true;
        return;
    }
    
    /// <summary>
    /// A cubic Bezier: (1-t)^3 P0 + 3(1-t)^2 t P1 + 3(1-t) t^2 P2 + t^3 P3, with t clamped to 0..1.
    /// At t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    Vector2 GetPoint(float t){
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
	    float oneMinusTSquared = oneMinusT*oneMinusT;
	    float oneMinusTCubed = oneMinusTSquared*oneMinusT;
        return
            oneMinusTCubed * controlPoints[0] +
            3f * oneMinusTSquared * t * controlPoints[1] +
            3f * oneMinusT * t * t * controlPoints[2] +
            t * t * t * controlPoints[3];
    }
}
