/*
 * Fetches notice banner lists from the login server and caches each banner image as a file under
 * the persistent data path. SYSMgr_Notice.Init must run before any other call: it empties the
 * cache folder and creates the per-type NoticeControl lists and the id-to-BannerData dictionary.
 * ResponseBannerList rebuilds those structures and raises the update flag, after which Update
 * polls every banner's IsDonwLoad each frame until all report done. BannerData downloads its
 * image, saves it as a JPG named by id, then reloads it from that file for the texture getters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public class SYSMgr_Notice : MonoBehaviour {
	/// <summary>
	/// END is a count that sizes the controller array; SYSTEM and NORMAL are indices into it.
	/// </summary>
	public enum eNoticeType {
		SYSTEM = 0, NORMAL,
		END
	};

	private Dictionary<int, BannerData> _noticeDic;
	private NoticeControl[] _noticeController;

	private bool _isUpdate = false;
	public bool isUpdate {
		get { return _isUpdate; }
	}

	public int GetCountNotice(eNoticeType type) {
		return _noticeController[(int)type].CurrentCount();
	}

	public void Init() {
		BannerData.AllRemoveFile();
		
		_noticeController = new NoticeControl[(int)eNoticeType.END];
		for(int i = 0, max = _noticeController.Length ; i < max ; ++i) {
			_noticeController[i] = new NoticeControl();
		}

		_noticeDic = new Dictionary<int, BannerData>();
	}

	/// <summary>
	/// Polling IsDonwLoad is what moves each download forward; the flag clears only in a frame
	/// where every listed banner reports done.
	/// </summary>
	void Update() {
		if(_isUpdate == false) {
			return;
		} 

		bool isDone = false;
		for(int i = 0, max = _noticeController.Length ; i < max ; ++i) {
			for(int cnt = 0, curMax = _noticeController[i].CurrentCount() ; cnt < curMax ; ++cnt) {
				if(_noticeDic[_noticeController[i].GetNoticeID(cnt)].IsDonwLoad() == false) {
					if(isDone == false) {
						isDone = true;
					}
				}
			}
		}

		if(isDone == false) {
			_isUpdate = false;
		} 
	}

	public int GetNoticeID(eNoticeType type, int index) {
		return _noticeController[(int)type].GetNoticeID(index);
	}

	public string GetNoticeURL(eNoticeType type, int index) {
		return _noticeDic[GetNoticeID(type, index)].bannerURL;
	}

	public Texture2D GetBannerTexture(eNoticeType type, int index) {
		return _noticeDic[GetNoticeID(type, index)].GetTexture();
	}

	/// <summary>
	/// The type goes out as an int, and ResponseBannerList handles the reply.
	/// </summary>
	public RequestAsync RequestBannerList(eNoticeType type) {
		int msg = 5636;
		int reqID = RequestAsync.GetREQID();
		
		CMsg.PushStart(msg, reqID);
		CMsg.Write((int)type);
		CMsg.PushStop();
		
		return RequestAsync.SendAsync(SeverType.LOGIN, msg, reqID, CMsg.GetMsg(), ResponseBannerList, false);
	}
	private int ResponseBannerList() {
		CMsg.PopStart();
		
		// Any value other than 1 leaves the current lists and dictionary untouched.
		byte isOk = CMsg.ReadByte();
		if(isOk == 1) {
			short listCount = CMsg.ReadShort();

			_noticeDic.Clear();
			_noticeController[(int)(eNoticeType.SYSTEM)].Clear();
			_noticeController[(int)(eNoticeType.NORMAL)].Clear();

			for(int i = 0, max = listCount ; i < max ; ++i) {
				int id = CMsg.ReadInt();
				// noticeType indexes the controller array directly, so it must be 0 or 1.
				int noticeType = CMsg.ReadInt();
				string imgURL = CMsg.ReadCharString();
				string bannerURL = CMsg.ReadCharString();
				
				// A repeated id keeps its first BannerData, but the id is still added to its list
				// again.
				if(_noticeDic.ContainsKey(id) == false) {
					_noticeDic.Add(id, new BannerData(noticeType, imgURL, bannerURL, id));
				}

				_noticeController[noticeType].AddNoticeID(id);
			}

			_isUpdate = true;
		} else {
			
		}
		
		return isOk;
	}

	/// <summary>
	/// Disposes each banner's WWW before clearing; files on disk stay until AllRemoveFile.
	/// </summary>
	public void Clear() {
		for(int i = 0, max = (int)eNoticeType.END ; i < max ; ++i) {
			_noticeController[i].Clear();
		}

		var iter = _noticeDic.GetEnumerator();
		while(iter.MoveNext()) {
			iter.Current.Value.Dispose();
		}

		_noticeDic.Clear();
	}
}

public class NoticeControl {
	List<int> _noticeIDList;

	public NoticeControl() {
		_noticeIDList = new List<int>();
		_noticeIDList.Capacity = 0;
	}

	public void AddNoticeID(int id) {
		// Inserting at the front reverses arrival order: ids received 7 then 9 read back as index
		// 0 = 9 and index 1 = 7.
		_noticeIDList.Insert(0, id);
	}

	public int GetNoticeID(int index) {
		return _noticeIDList[index];
	}

	public void Clear() {
		_noticeIDList.Clear();
		_noticeIDList.Capacity = 0;
	}

	public int CurrentCount() {
		return _noticeIDList.Count;
	}
}

public class BannerData : IDisposable {
	string imageURL;
	public string bannerURL;
	int noticeVersion;
	int noticeType;

	private WWW imageWWW;
	private int id;

	public BannerData(int noticeType, string imageURL, string bannerURL, int id) {
		this.bannerURL = bannerURL;
		this.noticeType = noticeType;
		this.id = id;

		// If a JPG for this id already exists, the banner starts in FILE_STATE pointing at that
		// local file and the passed image URL is not kept.
		if(ExistTexture() == false) {
			this.imageURL = imageURL;
			state = (int)eState.NON_STATE;
		} else {
			ChangeState();
		}
	}

	private string FullSaveWWWPath() {
		string fileName = string.Format("{0}.jpg", id.ToString());
		string fullPath = Myutility.GetApplicationDataFileWWWPath(DIR, fileName);

		return fullPath;
	}

	private static readonly string DIR = "Notice";
	private readonly static string FILE_PATH = Application.persistentDataPath + "/" + DIR;
	private string FullSaveFilePath() {
		string fileName = string.Format("{0}.jpg", id.ToString());
		
		string fullPath = string.Format("{0}/{1}", FILE_PATH, fileName);

		return fullPath;
	}

	public bool IsCheckRemove(int type, int version) {
		return this.noticeType == type && noticeVersion != version;
	}

	enum eState { NON_STATE, FILE_STATE }
	private int state;
	/// <summary>
	/// Works in two passes: the first WWW loads the remote image; when it finishes in NON_STATE the
	/// image is saved, the WWW disposed, the URL switched to the file and false returned, so the
	/// next call opens a new WWW on the file and reports done when that finishes.
	/// </summary>
	public bool IsDonwLoad() {
		bool isDone = false;
		if(imageWWW == null) {
			imageWWW = new WWW(imageURL);
		} 
		isDone = imageWWW.isDone;
		
		if(state == (int)eState.NON_STATE && isDone) {
			SaveTexture();
			ChangeState();
			isDone = false;
		}

		return isDone;
	}

	void ChangeState() {
		state = (int)eState.FILE_STATE;
		imageURL = FullSaveWWWPath();
	}

	/// <summary>
	/// imageWWW is null before the first IsDonwLoad call and right after SaveTexture, so this reads
	/// the file-loaded texture once loading has started.
	/// </summary>
	public Texture2D GetTexture() {
		return imageWWW.texture;
	}

	bool ExistTexture() {
		return File.Exists(FullSaveFilePath());
	}

	void SaveTexture () {
		Texture2D texture = imageWWW.texture;
		byte[] bytes = texture.EncodeToJPG();
		
		if(bytes != null) {
			File.WriteAllBytes(FullSaveFilePath(), bytes);
		} 

		Dispose();
	}

	public void Removetexture() {
		string fullPath = FullSaveFilePath();
		if(File.Exists(fullPath)) {
			File.Delete(fullPath);
		}
	}

	public void Dispose() {
		if(imageWWW != null) {
			imageWWW.Dispose();
		}
		imageWWW = null;
	}

	/// <summary>
	/// Creates the cache folder when missing, then deletes each file directly inside it; subfolders
	/// are not touched.
	/// </summary>
	public static void AllRemoveFile() {
		string path = FILE_PATH;

		if(System.IO.Directory.Exists(path) == false) {
			System.IO.Directory.CreateDirectory(path);
		}

		string[] files = System.IO.Directory.GetFiles(path);
		if(files != null) {
			for(int i = 0, max = files.Length ; i < max ; ++i) {
				string filePath = files[i];
				if(File.Exists(filePath)){
					File.Delete(filePath);
				}
			}
		}
	}
}
