using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsValue : MonoBehaviour
{
    private GEAnim _a;
    private Text _t;
    private Vector3 _s;

    public bool m;
    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Set(int value)
    {
        _s = transform.position;
	    _a = GetComponent<GEAnim>();
	    _t = GetComponent<Text>();
	    _t.text = "+ " + value.ToString();
	    _a.MoveOut();
	    StartCoroutine("Timer");
    }
    
    private IEnumerator Timer()
    {
	    yield return new WaitForSeconds(1.2f);
	    Destroy(gameObject);
    }
}
