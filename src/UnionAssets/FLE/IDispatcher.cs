/*
 * Event dispatcher contract keyed either by string name or by int ID, with handlers that take no
 * argument or a CEvent. Listeners are added and removed per key form and handler type. Events are
 * fired with or without a data object, and clearEvents takes no key.
 */
using UnityEngine;

namespace UnionAssets.FLE
{
	/// <summary>
	/// DataEventHandlerFunction receives a CEvent, while EventHandlerFunction takes nothing, and
	/// every add, remove and fire overload exists for both key forms.
	/// </summary>
	public delegate void DataEventHandlerFunction( CEvent e );
	public delegate void EventHandlerFunction();


    public interface IDispatcher
	{
        void addEventListener( string eventName, EventHandlerFunction handler );
        void addEventListener( int eventID, EventHandlerFunction handler );
        
        void addEventListener( string eventName, DataEventHandlerFunction handler );
        void addEventListener( int eventID, DataEventHandlerFunction handler );
        

        void removeEventListener( string eventName, EventHandlerFunction handler );
        void removeEventListener( int eventID, EventHandlerFunction handler );
        
        void removeEventListener( string eventName, DataEventHandlerFunction handler );
        void removeEventListener( int eventID, DataEventHandlerFunction handler );
        
        void dispatchEvent( int eventID );
        void dispatchEvent( int eventID, object data );

        void dispatchEvent( string eventName );
        void dispatchEvent( string eventName, object data );
        
		//Aliases

		void dispatch( int eventID );
		void dispatch( int eventID, object data );
		
		void dispatch( string eventName );
		void dispatch( string eventName, object data );

		void clearEvents();
	}
}
