/*
 * Keeps a single InsectList alive across scene loads, holding the pokedex entries and a current
 * index; the first instance wins and later copies destroy themselves.
 */
using System.Collections.Generic;
using UnityEngine;

public class InsectList : MonoBehaviour {

    public static InsectList I
    {
        get
        {
            if (_I == null)
            {
                // Lazy lookup lets callers reach the instance before its Awake has run.
                _I = FindObjectOfType<InsectList>();
                DontDestroyOnLoad(_I);
            }

            return _I;
        }
    }

    private static InsectList _I;

    public List<InsectStr> pokedex;
    public int currentIndex;

    void Awake()
    {
        // A copy loaded with a later scene removes itself and its object.
        if (_I != null && _I != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            _I = this;
            DontDestroyOnLoad(this);
        }
    }
}
