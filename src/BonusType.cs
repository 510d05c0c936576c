/*
 * Base component for bonus behaviours. Setting paused stores the flag and then calls Pausing, so
 * subclasses can react. Both TapBonus overloads do nothing unless overridden.
 */
using UnityEngine;

public abstract class BonusType : MonoBehaviour
{
	protected float spawnTime;
    protected bool _paused;

    public bool paused{
    	get{return _paused;}
    	set{
    		_paused = value;
    		Pausing();
    	}
    }
    
	public virtual void TapBonus(){
		return;
	}

    public virtual void TapBonus(Vector3 tapPos)
    {
        return;
    }
    
    protected virtual void Pausing()
    {
    	return;
    }
}
