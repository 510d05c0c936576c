/*
 * Stores a DateTime as two ints that Unity can serialize, splitting its 64-bit ToBinary form into
 * high and low halves and joining them again on read.
 */
using UnityEngine;
using System;

[Serializable]
public class SerDateTime
{
	public int i1, i2;
	public DateTime d
	{
		set
		{
			ulong bits = (ulong)value.ToBinary();
			i1 = (int)(bits >> 32);
			i2 = (int)(bits & 0xffffffff);
		}
		get
		{
			// The uint cast stops a negative i2 from sign-extending over the high half; bits that
			// do not form a valid DateTime fall back to DateTime.Now.
			ulong bits = (ulong)((long)i1 << 32 | (uint)i2);
			try
			{
				return DateTime.FromBinary((long)bits);
			}
			catch (System.ArgumentOutOfRangeException e)
			{
				Debug.LogError("e=" + e);
				return DateTime.Now;
			}
		}
	}
}
