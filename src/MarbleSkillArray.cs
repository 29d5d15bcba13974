/*
 * Keeps a fixed table of 40 SkillValue entries, addressed by eNewState cast to int. Each clear
 * method zeroes chosen fields of every entry in place, and Clear resets all three fields.
 */
using UnityEngine;
using System.Collections;

public class MarbleSkillArray  
{
	private SkillValue[] _array;

	public MarbleSkillArray()
	{
		// Init
		_array = new SkillValue[ 40 ];

	}

	/// <summary>
	/// A key whose int value falls outside 0 to 39 throws IndexOutOfRangeException.
	/// </summary>
	public SkillValue this[ eNewState key ]
	{
		get
		{
			return _array[(int)key];
		}
		
		set
		{
			_array[(int)key] = value;
		}
	}


	// [ Stack ] clear
	public void StackClear()
	{
		for( int i=0, count = _array.Length; i<count; ++i )
		{
			_array[ i ].stack	= 0;
		}
	}

	// [ Active ] clear
	public void ActiveClear()
	{	
		for( int i=0, count = _array.Length; i<count; ++i )
		{
			_array[ i ].active	= 0;
		}
	}

	/// <summary>
	/// 모두 비운다.
	/// </summary>
	public void Clear()
	{
		for( int i=0, count = _array.Length; i<count; ++i )
		{
			_array[ i ].stack		= 0;
			_array[ i ].active		= 0;
			_array[ i ].passive		= 0;
		}
	}

	
}
