namespace UnionAssets.FLE
{
	// What a dispatcher hands to a data listener: the event's id or name and its data.
	public class CEvent
	{
		public int id { get; private set; }
		public string name { get; private set; }
		public object data { get; private set; }
		public IDispatcher dispatcher { get; private set; }

		public CEvent( int id, string name, object data, IDispatcher dispatcher )
		{
			this.id = id;
			this.name = name;
			this.data = data;
			this.dispatcher = dispatcher;
		}
	}
}
