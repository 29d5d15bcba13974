using UnityEngine;

namespace PatchSystem
{
	public struct DownLoadResource
	{
		public string fileName;
		public int version;
	}

	public struct PatchData
	{
		public int serverVersion;
		public int localVersion;
		public int type;
		public long size;
		public eCheckState checkState;

	}

	public enum ePatchState
	{
		EQUL,
		NEW,
	}

	public enum eCheckState
	{
		DELETE,
		NEW,
		EQUAL
	}
}
