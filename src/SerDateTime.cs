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
			ulong tmp = (ulong)value.ToBinary();
			i1 = (int)(tmp >> 32);
			i2 = (int)(tmp & 0xffffffff);
		}
		get
		{
			ulong tmp = (ulong)((long)i1 << 32 | (uint)i2);
			try
			{
				return DateTime.FromBinary((long)tmp);
			}
			catch (System.ArgumentOutOfRangeException e)
			{
				Debug.LogError("e=" + e);
				return DateTime.Now;
			}
		}
	}
}
