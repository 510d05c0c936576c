/*
 * Gives every movement script the same start, leave-screen and steer-to-point hooks, each doing
 * nothing unless overridden.
 */
using UnityEngine;

public abstract class AbstractBehavior : MonoBehaviour {
	public bool aiming_on = false;
	
	public virtual void StartLife(){

	}
	
	public virtual void ForceExitOffScreen(){
		
	}
	public virtual void ForceAroundPos(Vector2 pos){
		
	}
}
