/*
 * Bundles passive, stack and active integers with field-by-field arithmetic operators. TotalValue
 * leaves passive out of its sum.
 */
using UnityEngine;

public struct SkillValue 
{
	public int			passive;
	public int			stack;
	public int			active;

	public SkillValue( int passive, int stack, int active )
	{
		this.passive	= passive;
		this.stack		= stack;
		this.active		= active;
	}
	/// <summary>
	/// stack + active
	///</summary>
	public int TotalValue()
	{
		return this.stack + this.active;
	}
	
	#region Override operator
	/// <summary>
	/// Each field is added on its own; for example (1,2,3)+(4,5,6) gives (5,7,9) in passive, stack,
	/// active order.
	/// </summary>
	public static SkillValue operator +( SkillValue a, SkillValue b ) 
	{
		return new SkillValue( 
		                      a.passive + b.passive, 
		                      a.stack + b.stack, 
		                      a.active + b.active );
	}
	public static SkillValue operator -( SkillValue a, SkillValue b ) 
	{
		return new SkillValue( 
		                      a.passive - b.passive, 
		                      a.stack - b.stack, 
		                      a.active - b.active);
	}
	/// <summary>
	/// This is per field, not a scalar product: (2,3,4)*(5,1,0) gives (10,3,0).
	/// </summary>
	public static SkillValue operator *( SkillValue a, SkillValue b ) 
	{
		return new SkillValue( 
		                      a.passive * b.passive, 
		                      a.stack * b.stack, 
		                      a.active * b.active );
	}
	/// <summary>
	/// Integer division truncates, so 7/2 gives 3, and a zero field in b throws
	/// DivideByZeroException.
	/// </summary>
	public static SkillValue operator /( SkillValue a, SkillValue b ) 
	{
		return new SkillValue( 
		                      a.passive / b.passive, 
		                      a.stack / b.stack, 
		                      a.active / b.active );
	}
	#endregion
}
