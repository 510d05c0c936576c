/*
 * Moves an insect along chained cubic Bezier curves between random on-screen points, turning its
 * body to face the way it travels. The same curve logic also handles a descent to the pizza, a
 * one-second stop there and a straight run to the screen bottom. It also covers leaving the screen
 * and steering to a chosen point. The flags getting_out, aiming_on and going_down decide what
 * happens each time a curve ends. The Insect must assign insect_script before any Start call.
 */
using UnityEngine;


public class CurvingBezierPattern : AbstractBehavior {

    /// <summary>
    /// Every Start method and Update read this, so it must be set first; Insect.EnableProperScript
    /// does that.
    /// </summary>
    public Insect insect_script;
    /// <summary>
    /// The four control points P0 to P3 of the current curve, in local coordinates.
    /// </summary>
    public Vector2[] controlPoints = null;
    private float startingT;     //Starting T of the current tween
    private bool isSlerping;
    private Quaternion fromSlerp;
    private Quaternion toSlerp;
    private float startingSlerp = 0;
    private float distanceSlerp;
    /// <summary>
    /// Seconds spent stopped at the pizza. While it is still zero, finishing a descending curve
    /// starts the stop. Once it is past one second, the next finish scores instead.
    /// </summary>
    private float pausePizza = 0f;

    private float distance;
    private float step;

    private bool getting_out = false;
    private bool going_down = false;
    private bool pizzaPaused = false;

	// Use this for initialization
    public override void StartLife()
    {
		
		getting_out = false;
		aiming_on = false;
        insect_script.moving = true;
        going_down = false;
        pizzaPaused = false;

        // All four points start at the current position because SetCurve copies point 3 into point
        // 0, so the first curve begins where the insect stands.
        controlPoints = new Vector2[4];
        controlPoints[0] = gameObject.transform.localPosition;
        controlPoints[1] = gameObject.transform.localPosition;
        controlPoints[2] = gameObject.transform.localPosition;
        controlPoints[3] = gameObject.transform.localPosition;
        SetCurve(false);

        startingT = 0;
    }

    /// <summary>
    /// The curve keeps the given start and end but bends through two random on-screen points.
    /// going_down makes its end trigger the pizza stop.
    /// </summary>
    public void StartDescendingLife(Vector2 StartPoint, Vector2 EndPoint)
    {
		pizzaPaused = false;
		pausePizza = 0f;
		getting_out = false;
		aiming_on = false;
        insect_script.moving = true;
        going_down = true;

        controlPoints = new Vector2[4];
        SetCurve(StartPoint, EndPoint, false);

        startingT = 0;
    }

    /// <summary>
    /// Doubling each endpoint makes the cubic a straight segment from startP to endP.
    /// </summary>
    public void StartLinearLife(Vector2 startP, Vector2 endP)
    {

        getting_out = false;
		aiming_on = false;
        insect_script.moving = true;
        going_down = true;

        controlPoints = new Vector2[4];
        controlPoints[0] = startP;
        controlPoints[1] = startP; ;
        controlPoints[2] = endP;
        controlPoints[3] = endP;

        startingT = 0;
    }

	public void SetCurve(bool slerp = true){
        //Control points, they shouldn't be too remote to avoid weird frenetics of the Insect !

		startingT = 0;
        // Each new curve starts at the previous end, so the path stays continuous from curve to
        // curve.
        controlPoints[0] = controlPoints[3];
        controlPoints[1] = Common.OnScreenGetRandomPoint();
        controlPoints[2] = Common.OnScreenGetRandomPoint();
        controlPoints[3] = Common.OnScreenGetRandomPoint();

        //Approximation in pixels
        distance = BezierLength();
        // Example: a length of 500 gives a step of 0.002.
        step = 1.0f / distance;
        if (slerp) SetSlerp();
	}

    public void SetCurve(Vector2 startP, Vector2 endP , bool slerp = true)
    {
        //Control points, they shouldn't be too remote to avoid weird frenetics of the Insect !
        startingT = 0;
        controlPoints[0] = startP;
        controlPoints[1] = Common.OnScreenGetRandomPoint();
        controlPoints[2] = Common.OnScreenGetRandomPoint();
        controlPoints[3] = endP;

        //Approximation in pixels
        distance = BezierLength();
        if (slerp) SetSlerp();

    }
    
	/// <summary>
	/// Turns the body smoothly toward the start of a new curve. The target angle comes from atan2
	/// in degrees plus 270, so a heading straight up, at 90 degrees, becomes 360, meaning an
	/// unrotated body faces up.
	/// </summary>
	private void SetSlerp(){
		fromSlerp = insect_script.bug_body.transform.rotation;
		Vector2 _toLook = GetPoint(Time.deltaTime * insect_script.verticalSpeed);
		Vector2 _direction = _toLook - (new Vector2(transform.localPosition.x , transform.localPosition.y));
		float _angle = Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg;
		_angle += 270f;
		
		toSlerp = Quaternion.AngleAxis(_angle, Vector3.forward);
		isSlerping = true;
		startingSlerp = 0.0f;
	}

	// Update is called once per frame
	void Update () {
		
		// Switches this script off once the insect uses a behavior other than the two this script
		// drives; the pooled insect keeps it for a later life.
		if (!(insect_script.behavior.Equals(GlobalEnums.eBehavior.CurvingBezier)) && (!insect_script.behavior.Equals(GlobalEnums.eBehavior.TopToBot)))
			enabled = false;
		
		// Press kills: the time held builds up in hitTimer, and the insect dies once it reaches
		// delayRequired.
		if (insect_script.pressed) {
            insect_script.hitTimer += Time.deltaTime;
			if (insect_script.hitTimer >= insect_script.delayRequired){
				insect_script.Die();
				return;
			}
		}
		
		// After one second at the pizza, the insect heads straight for the screen bottom and the
		// eating sound plays when sound is on; a stopped (paused) insect stays at the pizza.
		if (pizzaPaused){
			pausePizza += Time.deltaTime;
			if (pausePizza >= 1f && !insect_script.dead && !insect_script.paused){
				insect_script.moving = true;
				pizzaPaused = false;
				Vector2 _startingPoint = new Vector2(transform.localPosition.x, transform.localPosition.y);
				StartLinearLife(_startingPoint ,Common.GetBotScreenCoordinate());
				
				if(Globals.Instance.playSound.val)
		            SoundEventManager.I.Play(AudioCollection.Instance.eatPizza, 0);
				
				return;
			}
		}

        if (!insect_script.moving || insect_script.dead)
            return;

        // While turning, the insect rotates in place without advancing. startingSlerp goes from 0
        // to 1 at verticalSpeed per second, so a speed of 7.5 finishes the turn in about 0.13 s.
        if (isSlerping){
            if(startingSlerp < 1.0f) {
            	insect_script.bug_body.transform.rotation = Quaternion.Slerp(fromSlerp, toSlerp, startingSlerp);
            	startingSlerp += Time.deltaTime * insect_script.verticalSpeed;
            	return;
            }
            else
                isSlerping = false;
        }

        transform.localPosition = GetPoint(startingT);
        
		// The step in t is divided by the distance the curve covers over the next deltaTime of t,
		// so on-screen speed evens out. Example: dt 0.02, speed 7.5 and 3 px ahead give a step of
		// 0.05. The guard avoids 0/0 when deltaTime is zero.
		if (Time.deltaTime > 0){
	        startingT += Time.deltaTime * insect_script.verticalSpeed / Vector2.Distance(transform.localPosition , GetPoint(startingT + Time.deltaTime));
		}
		
        // At the end of a curve the checks run in order: leaving destroys the insect, aiming stops
        // it, descending either starts the pizza stop or scores, and otherwise a new random curve
        // begins.
        if (startingT >= 1f)
        {
            if (getting_out){
                insect_script.DestroyThis();
                return;
            }
            else if (aiming_on)
            {
                insect_script.moving = false;
                return;
            }
            if (going_down)
            {
                if (pausePizza == 0f){
                    insect_script.moving = false;
                	pausePizza = 0f;
					pizzaPaused = true;
				}
                else
                {
                    // This is the second arrival, at the screen bottom after the pizza stop. It
                    // reports the bite to the mode script (touched -1) and flags the insect for
                    // deletion.
                    GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.SetScore(insect_script.isNice() , insect_script.shadow, -1);
                    insect_script.Deleted = true;
					
                }
                return;
            }

			SetCurve(true);
			
        }
        else
        {
			// The position was set from the old t and t has since moved on, so this point lies
			// just ahead and the body faces forward.
			Vector2 _toLook = GetPoint(startingT);
			Vector2 _direction = _toLook - (new Vector2(transform.localPosition.x , transform.localPosition.y));
			float _angle = Mathf.Atan2(_direction.y, _direction.x) * Mathf.Rad2Deg;
			_angle += 270f;
			
			insect_script.bug_body.transform.rotation = Quaternion.AngleAxis(_angle, Vector3.forward);
		}
			
    }
	
	private Vector2 GetRandomPoint(){
		return new Vector2(Random.Range(-400f, 400f) , Random.Range(-600f, 600f));
	}
    private Vector2 GetPoint (float t) {
        
		// Clamping makes any overshoot past 1 land exactly on point 3. The return uses the
		// Bernstein form of the cubic.
		t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        float oneMinusTPow2 = oneMinusT * oneMinusT;
        float oneMinusTPow3 = oneMinusTPow2 * oneMinusT;

        return
            oneMinusTPow3 * controlPoints[0] +
            3f * oneMinusTPow2 * t * controlPoints[1] +
            3f * oneMinusT * t * t * controlPoints[2] +
            t * t * t * controlPoints[3];
    } 

    private Vector2 GetFirstDerivative (float t) {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        Vector2 center = transform.localPosition;

        return
            3f * oneMinusT * oneMinusT * (controlPoints[1] - controlPoints[0]) +
            6f * oneMinusT * t * (controlPoints[2] - controlPoints[1]) +
            3f * t * t * (controlPoints[3] - controlPoints[2]) - (center);
       
    }

    /// <summary>
    /// Samples t = 0, 0.1, up to 0.9, and adds the nine chord lengths between those samples as an
    /// estimate of arc length.
    /// </summary>
    private float BezierLength(){
        // Calculate the "length" of the curve
        float t;
        Vector2 lastPosition = GetPoint(0f);
        Vector2 newPosition = GetPoint(0f);
        float arcLength = 0f;
        for (int i = 0; i < 10; i++) {
            t = i / 10f;
            newPosition = GetPoint(t);
            if (i > 0) {
                float dx = newPosition.x - lastPosition.x;
                float dy = newPosition.y - lastPosition.y;
                arcLength += Mathf.Sqrt(dx * dx + dy * dy);
            }
            lastPosition = newPosition;
        }

        return arcLength;
    }

    private Vector2 GetVelocity (float t) {
        return GetFirstDerivative(t);
    }

	/// <summary>
	/// getting_out makes the end of this curve, at an off-screen point, remove the insect. An insect
	/// stopped at its aim point or eating at the pizza sets off at once, and leaves instead of going on down.
	/// </summary>
	public override void ForceExitOffScreen(){
		getting_out = true;
		pizzaPaused = false;
		insect_script.moving = true;
		Vector2 _startingPoint = new Vector2(transform.localPosition.x, transform.localPosition.y);
		
		SetCurve(_startingPoint, Common.GetOffScreenCoordinate());
		
	}
	
	/// <summary>
	/// Only the first call counts; the insect then stops at pos when the curve ends.
	/// </summary>
	public override void ForceAroundPos(Vector2 pos){
		if (aiming_on)
			return;
		
		aiming_on = true;
		Vector2 _startingPoint = new Vector2(transform.localPosition.x, transform.localPosition.y);
		SetCurve(_startingPoint, pos);
	}
}
