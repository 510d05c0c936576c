/*
 * Holds the serialized data for one insect: type and pattern give the lookup key through
 * Common.BuildString, and body is the sprite shown in the index.
 */
using UnityEngine;
using System;

[Serializable]
public class InsectStr{

	public bool todelete;

	public string _name;
	public string desc;

	public GlobalEnums.eInsectType type;
	public int pattern;

	public Sprite body;
	public Sprite leg1;
	public Sprite leg2;
	public Sprite leg3;
	public Sprite leg4;
	public Sprite wing1;
	public Sprite wing2;
	public bool b_wing1;
	public bool b_wing2;
	public bool b_lbl;
	public bool b_lml;
	public bool b_lul;
	public bool b_lfl;
	public bool b_lbr;
	public bool b_lmr;
	public bool b_lur;
	public bool b_lfr;
	public int i;

}
