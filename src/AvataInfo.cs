/*
 * Holds a stamina bonus, a luck bonus, and open level and open cash values, all set in one
 * constructor call.
 */
using UnityEngine;
using System;

#region Struct AvataInfo
[Serializable]
public struct AvataInfo
{
	public AvataInfo(int stamina, int luck, int openLevel, int openCash)
	{
		addStamina = stamina;
		addLuck = luck;
		this.openLevel = openLevel;
		this.openCash = openCash;
	}
	
	public int addStamina;
	public int addLuck;
	public int openLevel;
	public int openCash;
}
#endregion
