/*
 * Holds one insect's state and rules: its type, speeds, directions, how it is killed, its hit
 * counters and whether it is paused. Setting type picks the sprite and switches on the matching
 * helper script. EnableProperScript sets up the values, calls StartLife, then attaches and starts
 * a movement script. Taped, Pressed and Die handle player input, deaths, coins, stains and kill
 * counts. The movement scripts call back into SetSpeed, Die and DestroyThis.
 */
using UnityEngine;
using System;
using System.Collections;
using GlobalEnums;

public class Insect : BaseSpawnable {

    private eInsectType _type;
	private bool _nice = false;
    private bool _layEggs = false;

	/// <summary>
	/// A copy of the type, kept in step by the type setter.
	/// </summary>
	public eInsectType p_type = eInsectType.None;
	/// <summary>
	/// Reset to 0 on every type change; together with type it forms the key for kill counts.
	/// </summary>
	public int pattern = 0;
    public float horizontalSpeed;
    public float verticalSpeed;
    public eKilling killingType;
	public eHorizontalDirection horizontalDir;
	public eVerticalDirection verticalDir;
	public eBehavior behavior;
    public float delayRequired;
    public int hitRequired;
    public GameObject stain;
    public GameObject bug_body;
	
	/// <summary>
	/// Fade tweens collected in StartLife and played forward on death.
	/// </summary>
	public TweenAlpha[] tw;
	/// <summary>
	/// Set by EnableProperScript. Die reads aiming_on from it, so it must be assigned before the
	/// insect can die.
	/// </summary>
	public AbstractBehavior behavior_script;
	
    public int hitCounter = 0;
    public float hitTimer = 0;

    public float lifeTime;
    public float angle;

    public bool moving = false;
    public bool dead = false;
    public bool pressed = false;
	
	public bool flying = false;
	public bool shadow = false;

    public Material spriteMaterial;
    public Material shadowMaterial;

    private Animation anim;
	private bool _paused = false;
	
	

    public eInsectType type {
        get { return _type; }
        // Picks the sprite variant before anything else. Shadow beetles pass 4, other shadows 0
        // and normal insects -1, so shadow must already be set.
        set {
            pattern = 0;
			
			if (shadow && value.Equals(eInsectType.Beatle)) {
				InsectFactory.Instance.SetBug(bug_body, value, 4);
			} else if (shadow)
	            InsectFactory.Instance.SetBug(bug_body, value , 0);
	        else
	            InsectFactory.Instance.SetBug(bug_body, value , -1);
	


            _type = value;
            p_type = value;

            _nice = false;
            _layEggs = false;
            // Every helper script is switched off first, then only the one for this type is
            // switched on. Cocoon is not switched off here and turns itself off.
            this.GetComponent<NiceInsect>().enabled = false;
            this.GetComponent<LayingEgg>().enabled = false;
			this.GetComponent<ChangingSpeed>().enabled = false;

            switch (value)
            {
                case eInsectType.LadyBug:
                    _nice = true;
                    this.GetComponent<NiceInsect>().enabled = true;
                    break;
                case eInsectType.BigSpider:
                case eInsectType.Cockroach:
                    _layEggs = true;
                    this.GetComponent<LayingEgg>().enabled = true;
                    this.GetComponent<LayingEgg>().isEgg = false;
                    break;
                case eInsectType.Egg: 
					moving = false;
                    this.GetComponent<LayingEgg>().enabled = true;
                    this.GetComponent<LayingEgg>().isEgg = true;
                    break;
				case eInsectType.BigFly:

					this.GetComponent<ChangingSpeed>().enabled = true;
					break;
				case eInsectType.Caterpillar:
					this.GetComponent<Cocoon>().enabled = true;
					break;
                default: 
                    break;
            }
        }
    }
	
	/// <summary>
	/// Freezes or resumes the animations; the movement scripts check this flag themselves. It needs
	/// anim, which StartLife assigns.
	/// </summary>
	public bool paused {
		get{ return _paused;}
		set{
			_paused = value;
			foreach(AnimationState state in anim){
				state.speed = _paused? 0f : 1f;
			}
		}
	}

    protected void CreateTapInsect(eInsectType __type, float _vspeed,  float _hspeed = 0f, eBehavior _behaviour = eBehavior.None, int _hits = 1, bool _shadow = false, eHorizontalDirection startingH = eHorizontalDirection.None, eVerticalDirection startingV = eVerticalDirection.Down)
    {
		// shadow is set before type because the type setter reads it to choose the sprite.
		shadow = _shadow;
        type = __type;
        killingType = eKilling.OnTap;
        verticalSpeed = _vspeed;
        horizontalSpeed = _hspeed;
        behavior = _behaviour;
        hitRequired = _hits;
        horizontalDir = startingH;
		verticalDir = startingV;
    }

    protected void CreatePressInsect(eInsectType __type, float _vspeed, float _hspeed = 0f, eBehavior _behaviour = eBehavior.None, float _press = 1f, eHorizontalDirection startingH = eHorizontalDirection.None, eVerticalDirection startingV = eVerticalDirection.Down)
    {
        type = __type;
        killingType = eKilling.OnPress;
        verticalSpeed = _vspeed;
        horizontalSpeed = _hspeed;
        behavior = _behaviour;
        delayRequired = _press;
        horizontalDir = startingH;
		verticalDir = startingV;
    }
	
	/// <summary>
	/// StartLife runs before the movement script starts, so the counters, collider and speeds are
	/// reset first.
	/// </summary>
	public void EnableProperScript(GameObject g , eInsectType __type, float _vspeed,  float _hspeed = 0f, eBehavior _behaviour = eBehavior.None, int _hits = 1, bool _shadow = false, eHorizontalDirection startingH = eHorizontalDirection.None, eVerticalDirection startingV = eVerticalDirection.Down)
    {
		behavior = _behaviour;
		CreateTapInsect(__type, _vspeed, _hspeed, _behaviour, _hits, _shadow, startingH, startingV);
		
        StartLife();
		switch (behavior)
		{
			case eBehavior.None:
			case eBehavior.Wandering:
				behavior_script = this.GetComponent<SimpleInsect>();
				this.GetComponent<SimpleInsect>().enabled = true;
				this.GetComponent<SimpleInsect>().StartLife();
				break;
			case eBehavior.CurvingBezier:
				behavior_script = this.GetComponent<CurvingBezierPattern>();
				this.GetComponent<CurvingBezierPattern>().enabled = true;
				this.GetComponent<CurvingBezierPattern>().insect_script = this;
				this.GetComponent<CurvingBezierPattern>().StartLife();
				break;
			case eBehavior.TopToBot:
				behavior_script = this.GetComponent<CurvingBezierPattern>();
				this.GetComponent<CurvingBezierPattern>().enabled = true;
				this.GetComponent<CurvingBezierPattern>().insect_script = this;
				// TopToBot descends from the current position to the pizza.
				this.GetComponent<CurvingBezierPattern>().StartDescendingLife(gameObject.transform.localPosition , Common.GetPizzaCoordinate());
				break;
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Copies the movement and kill settings only; type and shadow stay unchanged.
	/// </summary>
	public void CopyInsectValues(Insect other) {
		killingType = other.killingType;
		verticalSpeed = other.verticalSpeed;
		horizontalSpeed = other.horizontalSpeed;
		behavior = other.behavior;
		hitRequired = other.hitRequired;
		delayRequired = other.delayRequired;
		horizontalDir = other.horizontalDir;
		verticalDir = other.verticalDir;
		
	}
	
    public void StartLife()
    {
        hitCounter = 0;
        hitTimer = 0f;

        moving = true;
        dead = false;
        pressed = false;
		// Example: horizontal speed 3 and vertical speed 6 give a tilt of 22.5 degrees.
		angle = 45f * (horizontalSpeed / verticalSpeed);

		transform.localScale = new Vector3(1 , 1 , 1);
		
		anim = bug_body.GetComponent<Animation>();
		anim.Play();
		
		BoxCollider2D _col = GetComponent<BoxCollider2D>();
        _col.enabled = true;
        // The collider matches the body's scale. A spider gains 20 on each side; a caterpillar
        // gains 20 by 30 and shifts by a quarter of its new size, so a 60 by 40 body becomes 80 by
        // 70 with offset 20, 17.5.
        _col.size = new Vector2(Mathf.Abs(bug_body.transform.localScale.x) ,Mathf.Abs(bug_body.transform.localScale.y));
        _col.offset = Vector2.zero;
		if (type == eInsectType.BigSpider) {
			_col.size = new Vector2(_col.size.x + 20f , _col.size.y + 20f);
		}
		if (type == eInsectType.Caterpillar) {
			_col.size = new Vector2(_col.size.x + 20f , _col.size.y + 30f);
			_col.offset = new Vector3(_col.size.x/4f , _col.size.y/4f);
		}
		
        // The stain is made active so that GetComponentsInChildren, which skips inactive objects
        // by default, also finds its tween. It is hidden again after the tweens are rewound.
        stain.SetActive(true);
		tw = GetComponentsInChildren<TweenAlpha>();
		
		foreach(TweenAlpha t in tw){
			t.tweenFactor = 0f;
			t.PlayReverse();
		}
		
        stain.GetComponent<TweenAlpha>().delay = 2f;
        stain.GetComponent<SpriteRenderer>().color = Color.white;
        stain.SetActive(false);

		// The speed is saved after the speeds are set; SetSpeed and ResetSpeed work from this
		// base.
		originalSpeed = verticalSpeed;
		if (shadow){
			SetShadow();
		}
		else
        	SetMaterial(spriteMaterial , false);

		InsectSFXManager.instance.AddInsect(type);
        

    }

    protected void ChangeDirection(eWallCollider w)
    {
    	
    }
	
	/// <summary>
	/// Sets the body angle: up is 0, down 180, right 270 and left 90. Diagonals tilt by angle, so
	/// down-right with 22.5 gives 202.5.
	/// </summary>
	public void SetOrientation(){

		if (horizontalDir.Equals(eHorizontalDirection.None)) {
			bug_body.transform.localEulerAngles = new Vector3 (0, 0, verticalDir.Equals(eVerticalDirection.Up) ? 0 : 180);
		} else if(verticalDir.Equals(eVerticalDirection.None)) {
			bug_body.transform.localEulerAngles = new Vector3 (0, 0, horizontalDir.Equals(eHorizontalDirection.Right) ? 270 : 90);
		} else if (verticalDir.Equals(eVerticalDirection.Down)) {
			bug_body.transform.localEulerAngles = new Vector3 (0, 0, horizontalDir.Equals(eHorizontalDirection.Right) ? 180 + angle : 180 - angle);
		} else {
			bug_body.transform.localEulerAngles = new Vector3 (0, 0, horizontalDir.Equals(eHorizontalDirection.Right) ? 360 - angle : angle);
		}
	}


    public void Die()
    {
    	// Egg-laying insects lay their eggs as they die.
    	if (_layEggs){
            GetComponent<LayingEgg>().TimeToLay();
        }
    	
		if (type.Equals(eInsectType.Egg)){
			this.GetComponent<LayingEgg>().enabled = false;
		}
		
		// A tapped caterpillar counts as a kill but becomes a cocoon and returns before any of the
		// death steps.
		if (type.Equals(eInsectType.Caterpillar)){
			InsectSFXManager.instance.RemoveInsect(type);
			AchievementsManager.I.AddKill (type, pattern);
			Globals.Instance.killPerInsect[Common.BuildString(type, pattern)]++;
            this.GetComponent<Cocoon>().Protect();
			return;
		}

        moving = false;
        dead = true;
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        anim.Stop();
        foreach (TweenAlpha t in tw)
        {
            t.PlayForward();
        }

        stain.SetActive(true);
        SetBlood(stain.GetComponent<SpriteRenderer>());

        // Only insects that are neither nice nor shadows drop coins; a gold beetle passes 10 and
        // 10.
        if (!_nice && !shadow)
		{
			if (type.Equals(eInsectType.GoldBeatle))
				GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.SpawnCoins(gameObject.transform.localPosition , 10 , 10);
			else
            	GameObject.Find("GameRoot").GetComponent<GameScript>().mode_script.SpawnCoins(gameObject.transform.localPosition);
			
        }
		
		if(behavior_script.aiming_on && transform.FindChild("heart")){
				transform.FindChild("heart").GetComponent<ParticleSystem>().enableEmission= false;
		}
		InsectSFXManager.instance.RemoveInsect(type);
		
		// Shadow kills count toward neither achievements nor per-insect totals.
		if (!shadow){
			AchievementsManager.I.AddKill (type, pattern);
			Globals.Instance.killPerInsect[Common.BuildString(type, pattern)]++;
		}
    }

    private void SetBlood(SpriteRenderer stainRenderer)
    {
        stainRenderer.color = Globals.Instance.blood_color;
        // The stain takes the global blood color at two-thirds opacity, with a random rotation and
        // a random scale between 65 and 85.
        stainRenderer.color = new Color(stainRenderer.color.r, stainRenderer.color.g, stainRenderer.color.b, 0.6666667f);

        Transform t = stainRenderer.transform;
        t.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));

        float _scale = UnityEngine.Random.Range(65f, 85f);
        t.localScale = new Vector3(_scale, _scale, _scale);
    }
	
	public void SetSpeed(float speed , bool fixe = false){
		if (fixe){
			// Mathf.Clamp with a minimum above the maximum returns the minimum, so speeds never
			// drop below 0.5. With fixe false, a base of 5 and speed of 6 give -1, which becomes 0.5.
			verticalSpeed = Mathf.Clamp(speed , 0.5f, speed);
			horizontalSpeed = Mathf.Clamp(speed , 0.5f, speed);
		}
		else{
			verticalSpeed = Mathf.Clamp(originalSpeed - speed , 0.5f , originalSpeed - speed);
			horizontalSpeed = Mathf.Clamp(originalSpeed - speed , 0.5f, originalSpeed- speed);
		}
	}
	
	
	public void ResetSpeed() {
		verticalSpeed = originalSpeed;
		horizontalSpeed = originalSpeed;
	}

	private float originalSpeed;
	
	public void SetMaterial(Material m , bool setShadows = false){
		// Shadow insects always get the shadow material. Only when setShadows is true do they also
		// get m, which replaces it on every renderer except the one named shadow.
		if (shadow){
			SetShadow();
			if (!setShadows)
				return;
		}
        SpriteRenderer[] arraySR = base.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in arraySR)
        {
			if (sr.name ==  "shadow")
				continue;
			
			sr.material = m;
			sr.color = Color.white;
        }
	}
	
	
	public void SetShadow(){
		SpriteRenderer[] arraySR = base.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in arraySR){
			sr.material = shadowMaterial;
		}
	}

    public void DestroyThis()
    {
		
        // Only raises the Deleted flag; the object is not destroyed here.
        Deleted = true;
    }

    public bool Taped()
    {
		// Press-killed insects ignore taps. A cocoon reports the tap as a kill without taking a
		// hit.
		if (killingType.Equals(eKilling.OnPress))
			return false;
        if (type.Equals(eInsectType.Cocoon))
            return true;

        hitCounter++;
        // With hitRequired 3, the first two taps play NotDeadAnim and return false, and the third
        // kills.
        if (hitCounter >= hitRequired)
        {
            Die();
            return true;
        }
        else
        {
            StartCoroutine(NotDeadAnim());
            return false;
        }
    }
	
	
	/// <summary>
	/// Stops the insect for 0.75 s with its animations at triple speed, then restores both.
	/// </summary>
	IEnumerator NotDeadAnim() {
		moving = false;
		foreach(AnimationState state in anim){
			state.speed = 3f;
		}
		
		yield return new WaitForSeconds(0.75f);
		foreach(AnimationState state in anim){
			state.speed = 1f;
		}
		moving = true;
		
	}

    public bool isNice()
    {
        return _nice;
    }

    public void Pressed()
    {
		// Tap-killed insects ignore presses. Stopping movement here lets CurvingBezierPattern
		// count the hold time.
		if (killingType.Equals(eKilling.OnTap))
			return;
		
        pressed = true;
        moving = false;
    }

    public void Realesed()
    {
      
    }

}
