using UnityEngine;

/// <summary>
/// A value type, so a copy taken from a list must be written back after UpdatePosition or the
/// change is lost.
/// </summary>
public struct MapIndicate
{
	public enum type
	{
		QUEST = 0,
		FISHPOS,
		BIGFISHINGZONE,
		CLEANSHOP,
		KRAKEN,
		TREASUREBOX,
		PLAYER,

		/// <summary>
		/// The manager's lookups return END when nothing matches.
		/// </summary>
		END,
	};

	private int m_code;
	private type m_type;
	private Vector3 m_position;

	public MapIndicate(int code, type type, Vector3 position)
	{
		m_code = code;
		m_type = type;
		m_position = position;
	}
	/// <summary>
	/// 퀘스트코드, 퀘스트가능,완료 혹은 낚시스팟코드.
	/// </summary>
	public int Code { get { return m_code; } }
	/// <summary>
	/// 퀘스트타입 혹은 낚시Spot 타입.
	/// </summary>
	public type Type { get { return m_type;	} }
	/// <summary>
	/// 위치 정보.
	/// </summary>
	public Vector3 Position { get { return m_position; } }

	/// <summary>
	/// 위치를 업데이트 시킵니다.
	/// </summary>
	public void UpdatePosition( Vector3 pos ) { m_position = pos; }

}
