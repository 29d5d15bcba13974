/*
 * Holds a long marble ID together with three integer values.
 */
using UnityEngine;

public class EquipMarble
{
	public long	marbleID;
	public int	valueX = 0;
	public int	valueY = 0;
	public int	valueZ = 0;
	public EquipMarble() {}
}
