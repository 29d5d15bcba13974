/*
 * Behaves exactly as CsRunNoteNormal and adds no members.
 */
using UnityEngine;

public class CsRunNoteAdd : CsRunNoteNormal
{
	public CsRunNoteAdd()
	{
	}
}
