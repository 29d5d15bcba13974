/*
 * Holds six on/off game options and a daily notice-hide flag, and keeps them in the binary file
 * savedata/000.data under Application.persistentDataPath. Init sets every option on, loads the
 * file if it exists, then calls SetGameSystem. SetGameSystem applies the settings, writes the file
 * and raises OnChangeSave, so every apply also saves. The notice flag is stored with the local
 * time it was set and goes back to false once the local date moves past that day.
 */
using UnityEngine;
using System;
using System.IO;

public class SYSMgr_GameSetting : MonoBehaviour
{
	enum eQUALITY
	{
		LOW = 0,
		HIGHT = 3
	}

	/// <summary>
	/// 설정 최대 개수
	/// </summary>
	public const int MAXOPTIONS = 6;
	/// <summary>
	/// 설정 변경시 호출될 알림이벤트
	/// </summary>
	public static event System.Action OnChangeSave = delegate { };
	/// <summary>
	/// 공지사항 확인 시간
	/// </summary>
	DateTime _noticeCheckTime;
	/// <summary>
	/// 공지사항이 감추어져 있는지
	/// </summary>
	bool _isHideNotice;
	/// <summary>
	/// 설정 정보
	/// </summary>
	bool[] m_options = new bool[6];

	//---------------------------------------------------------
	// property
	public bool BGM
	{
		// Options live in m_options by index, from BGM at 0 to PushAlert at 5, and load and save
		// go through the array in that index order.
		get{ return m_options[0]; }
		set{ m_options[0] = value; }
	}

	public bool Controller
	{
		get{ return m_options[1]; }
		set{ m_options[1] = value; }
	}

	public bool EffectSound
	{
		get{ return m_options[2]; }
		set{ m_options[2] = value; }
	}

	public bool GraphicQuality
	{
		get{ return m_options[3]; }
		set{ m_options[3] = value; }
	}

	public bool Vibration
	{
		get{ return m_options[4]; }
		set{ m_options[4] = value; }
	}

	public bool PushAlert
	{
		get{ return m_options[5]; }
		set{ m_options[5] = value; }
	}

	/// <summary>
	/// 공지 확인 리셋일자 체크 포함 처리.
	/// </summary>
	public bool IsHideNotice
	{
		get
		{
			// Reading after the local date has moved past the stored day resets the flag. For
			// example, if the notice was hidden at 23:50 and the flag is read after midnight, it
			// gives false and the check time moves to now.
			if( DateTime.Now.Date > _noticeCheckTime.Date )
			{
				_isHideNotice = false;
				_noticeCheckTime = DateTime.Now;
			}
			
			return _isHideNotice;
		}

		set
		{
			// The time is updated only on a real change, so setting the same value again does not
			// move the reset day.
			if( _isHideNotice != value )
			{
				_isHideNotice = value;
				_noticeCheckTime = DateTime.Now;
			}
		}
	}
	// end property
	//---------------------------------------------------------

	// initialize
	public void Init()
	{
		// Defaults go in before loading, so a missing file leaves every option on and the notice
		// shown.
		for( int i = 0, imax = m_options.Length ; i < imax ; ++i )
			m_options[i] = true;

		_noticeCheckTime = DateTime.Now;
		_isHideNotice = false;

		LoadSettingFile();
		SetGameSystem();
	}

	// 기본 설정으로 초기화
	public void ResetGameSetting()
	{
		for( int i = 0, imax = m_options.Length ; i < imax ; ++i )
			m_options[i] = true;

		_noticeCheckTime = DateTime.Now;
		_isHideNotice = false;
		SetGameSystem();
	}

	// 설정값에 따른 시스템 설정 변경
	public void SetGameSystem()
	{
		SetQuality();
		SetVibration();

		SaveSettingFile();

		OnChangeSave();
	}

	void SetQuality()
	{
	}

	void SetVibration()
	{
	}

	// setting file load
	public void LoadSettingFile()
	{
		string filePath = string.Format("{0}/savedata/{1}", Application.persistentDataPath, "000.data" );

		FileInfo fileInfo = new FileInfo( filePath );
		// Without a file the current values are kept.
		if( !fileInfo.Exists )
			return;

		FileStream file = new FileStream( filePath, FileMode.Open, FileAccess.Read );

		BinaryReader rd = new BinaryReader(file);

		for( int i = 0, imax = m_options.Length ; i < imax ; ++i )
		{
			byte read; 
			Myutility.ReadAttribute( out read, ref rd );

			// Any byte other than 1 reads as off.
			m_options[i] = ( read == 1 )? true : false;
		}

		int datetimeYear; Myutility.ReadAttribute( out datetimeYear, ref rd );
		int datetimeMonth; Myutility.ReadAttribute( out datetimeMonth, ref rd );
		int datetimeDay; Myutility.ReadAttribute( out datetimeDay, ref rd );
		int datetimeHour; Myutility.ReadAttribute( out datetimeHour, ref rd );
		int datetimeMinute; Myutility.ReadAttribute( out datetimeMinute, ref rd );

		// Rebuilt as local time with seconds 0, then compared below against today's local date.
		_noticeCheckTime = new DateTime( datetimeYear, datetimeMonth, datetimeDay, datetimeHour, datetimeMinute, 0, DateTimeKind.Local );

		byte readNotice;
		Myutility.ReadAttribute( out readNotice, ref rd );
		_isHideNotice = ( readNotice == 1 )? true : false;
		
		// 자정 지나가면 초기화.
		if( DateTime.Now.Date > _noticeCheckTime.Date )
		{
			_noticeCheckTime = DateTime.Now;
			_isHideNotice = false;
		}

		rd.Close();
		
		file.Close();
	}

	// setting file write
	public void SaveSettingFile()
	{
		string filePath = string.Format("{0}/savedata/{1}", Application.persistentDataPath, "000.data" );

		DirectoryInfo info = new DirectoryInfo( Application.persistentDataPath + "/savedata" );

		// Creates the savedata folder on the first save.
		if( !info.Exists )
		{
			info.Create();
		}

		// FileMode.Create replaces any earlier file.
		FileStream file = new FileStream( filePath, FileMode.Create, FileAccess.Write );

		BinaryWriter wr = new BinaryWriter( file );
		
		for( int i = 0, imax = m_options.Length ; i < imax ; ++i )
		{
			byte write = ( m_options[i] )? (byte)1 : (byte)0;
			Myutility.WriteAttribute( write, ref wr );
		}

		// After the six option bytes, writes the check time as year, month, day, hour and minute,
		// then the notice flag as 1 or 0.
		Myutility.WriteAttribute( _noticeCheckTime.Year, ref wr );
		Myutility.WriteAttribute( _noticeCheckTime.Month, ref wr );
		Myutility.WriteAttribute( _noticeCheckTime.Day, ref wr );
		Myutility.WriteAttribute( _noticeCheckTime.Hour, ref wr );
		Myutility.WriteAttribute( _noticeCheckTime.Minute, ref wr );
		Myutility.WriteAttribute( ( _isHideNotice )? 1 : 0, ref wr );

		wr.Close();
		
		file.Close();
	}
}
