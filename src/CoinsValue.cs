/*
 * A floating +N label. Set writes the text, starts the GEAnim move-out and destroys the object 1.2
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsValue : MonoBehaviour
{
    private GEAnim _anim;
    private Text _label;
    private Vector3 _startPosition;

    public bool m;
    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Set, not Start, caches the components, so it has to be called after instantiation, as
    /// Coins.TapBonus does.
    /// </summary>
    public void Set(int value)
    {
        _startPosition = transform.position;
	    _anim = GetComponent<GEAnim>();
	    _label = GetComponent<Text>();
	    _label.text = "+ " + value.ToString();
	    _anim.MoveOut();
	    StartCoroutine("Timer");
    }
    
    private IEnumerator Timer()
    {
	    yield return new WaitForSeconds(1.2f);
	    Destroy(gameObject);
    }
}
