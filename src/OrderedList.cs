/*
 * A List kept in ascending order of a float priority stored in a parallel list; Add, the two
 * Remove methods and ClearAll change both lists together, so while only these are used the item at
 * each index has its priority at the same index in m_Priority.
 */
using System;
using System.Collections.Generic;

//------------------------------------------------------------------------------
//	OrderedList
//	- Ascending Order
//------------------------------------------------------------------------------
public class OrderedList<T> : List<T>
{
	private List<float>	m_Priority = new List<float>();
	
	public void Add( float priority, T newData )
	{
		int  index = 0;
		bool isFound = false;
		
		for ( int i = 0; i < m_Priority.Count; ++i )
		{
			// Inserts before the first strictly greater priority, so equal priorities keep
			// insertion order: with [1, 3, 3], adding 2 goes to index 1 and adding 3 goes to the
			// end.
			if( m_Priority[ i ] > priority )
			{
				index = i;
				isFound = true;
				
				break;
			}
		}
		
		if ( isFound )
		{
			m_Priority.Insert( index, priority );
			base.Insert( index, newData );
		}
		else
		{
			m_Priority.Add( priority );
			base.Add( newData );
		}
	}
	
	public float GetPriority( int index )
	{
		return m_Priority[ index ];
	}
	
	public void RemoveOrderedAt( int index )
	{
		m_Priority.RemoveAt( index );
		base.RemoveAt( index );
	}
	
	public void RemoveOrdered( T item )
	{
		int index = base.FindIndex( otherItem => {return otherItem.Equals( item );} );
		if ( index != -1 )
		{
			RemoveOrderedAt( index );
		}
	}
	
	public void ClearAll()
	{
		m_Priority.Clear();
		Clear();
	}
}
