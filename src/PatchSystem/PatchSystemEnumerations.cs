using UnityEngine;

namespace PatchSystem
{
	public struct DownLoadResource
	{
		public string fileName;
		public int version;
	}

	/// <summary>
	/// A struct, so assignment copies; setting checkState on a copy leaves the original unchanged.
	/// </summary>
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

	// What a patch index line names: a folder (sent zipped) or one bundle file.
	public enum ePatchType
	{
		FOLDER,
		FILE,
	}

	/// <summary>
	/// DELETE is zero, so a default PatchData has checkState DELETE.
	/// </summary>
	public enum eCheckState
	{
		DELETE,
		NEW,
		EQUAL
	}
}
