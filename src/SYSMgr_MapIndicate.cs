/*
 * Keeps a list of map markers, each found by its code and type together, and raises static events
 * when markers are added or removed. Every lookup scans the list in a line. Adding does not check
 * for an existing pair, so duplicates can exist. MapIndicate is a struct, so reads return copies
 * and changes must be written back into the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SYSMgr_MapIndicate : MonoBehaviour 
{
	// Members
	private List< MapIndicate > m_Indicate = new List<MapIndicate>();

	#region Event
	public static event System.Action< MapIndicate > AddAlert;
	public static event System.Action< MapIndicate > RemoveAlert;
	#endregion
	#region Interface
	public void Init()
	{
	}

	/// <summary>
	/// Gives the same result as IsContainIndicate.
	/// </summary>
	public bool isInIndicate( int p_questCode, MapIndicate.type type )
	{
		for ( int i = 0; i < m_Indicate.Count; i++ ) 
		{
			if( p_questCode == m_Indicate[i].Code )
			{
				if( type == m_Indicate[i].Type )
				{
					return true;
				}
			}
		}
		return false;
	}

	public MapIndicate AddIndicate( int p_questCode, MapIndicate.type type, Vector3 p_pos )
	{
		MapIndicate temp	= new MapIndicate( p_questCode, type, p_pos );
        m_Indicate.Add(temp);

		// The event is raised after the marker is already in the list.
		if( AddAlert != null ) AddAlert( temp );
		return temp;
	}

	public void RemoveIndicate( int p_questCode, MapIndicate.type type )
	{
		int Size			= m_Indicate.Count;
		MapIndicate indi;
		// The scan runs backward and stops at one match, so with duplicates only the newest is
		// removed; RemoveAlert fires before removal.
		for ( int i = Size-1; i >= 0 ; i-- )
		{
			if( m_Indicate[i].Code == p_questCode )
			{
				if( type == m_Indicate[i].Type )
				{
					indi		= m_Indicate[i];
					if( RemoveAlert != null ) RemoveAlert( indi );
					m_Indicate.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void UpdatePosition( int p_questCode, MapIndicate.type type, Vector3 pos )
	{
		MapIndicate temp;
		for( int i=0, count = m_Indicate.Count; i<count; ++i )
		{
			temp	= m_Indicate[i];
			if( temp.Code == p_questCode && temp.Type == type )
			{
				temp.UpdatePosition( pos );
				// temp is a copy, so without this write-back the new position would be lost.
				m_Indicate[i] = temp;
				break;
			}
		}
	}

	public bool IsContainIndicate( int p_questCode, MapIndicate.type type )
	{
		MapIndicate temp;
		for( int i=0, count = m_Indicate.Count; i<count; ++i )
		{
			temp	= m_Indicate[i];
			if( temp.Code == p_questCode && temp.Type == type )
			{
				return true;
			}
		}
		return false;
	}

	public MapIndicate GetIndicate( int p_questCode, MapIndicate.type type )
	{
		MapIndicate temp;
		for( int i=0, count = m_Indicate.Count; i<count; ++i )
		{
			temp	= m_Indicate[i];
			if( temp.Code == p_questCode && temp.Type == type )
			{
				return temp;
			}
		}
		// When nothing is found, the default value has code 0 and type QUEST.
		return default( MapIndicate );
	}

	public MapIndicate GetCurrentIndicate()
	{
		// Skips BIGFISHINGZONE and CLEANSHOP entries; if no other entry exists, a code 0 END
		// marker is returned.
		for( int i=0, count = m_Indicate.Count; i<count; ++i )
		{
			if( m_Indicate[i].Type == MapIndicate.type.BIGFISHINGZONE	) continue;
			if( m_Indicate[i].Type == MapIndicate.type.CLEANSHOP		) continue;
			return m_Indicate[i];
		}
		return new MapIndicate( 0, MapIndicate.type.END, Vector3.zero );
	}

	public List<MapIndicate> GetIndicateListRef()
	{
		// The live list is returned, so changes made by callers raise no events.
		return m_Indicate;
	}

	public MapIndicate GetQuestPositionList( MapIndicate.type type )
	{
		int Size			= m_Indicate.Count - 1;
		// The backward scan returns the newest marker of that type.
		for ( int i = Size; i >= 0 ; i-- )
		{
			if( m_Indicate[i].Type == type )
			{
				return m_Indicate[i];
			}
		}
		return new MapIndicate( 0, MapIndicate.type.END, Vector3.zero );
	}

	public void ClearIndicate()
	{
		m_Indicate.Clear();
	}
	#endregion
}
