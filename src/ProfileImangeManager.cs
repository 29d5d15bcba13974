/*
 * Caches two things in static dictionaries: account ID to profile image URL, and URL to downloaded
 * texture. A URL request first asks the server to map account IDs to gfIDs, then sends one batched
 * picture query to GFModule and parses the result. A texture is downloaded only once per URL, and
 * callers that ask while it is in flight are queued and all notified when it arrives. Once more
 * than 50 textures are held, the next URL request clears both caches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;

public class ProfileImangeManager : FG_SingletoneGeneric<ProfileImangeManager>
{
	#region 상수 선언
	private const int MIN_CONTAIN = 50;
	#endregion
	#region 변수 선언
	/// <summary>
	/// An empty string means the account was looked up but has no picture URL.
	/// </summary>
	private static Dictionary<int, string> userUrl = new Dictionary<int, string>();
	
	private static Dictionary<string, ImageData> userImage = new Dictionary<string, ImageData>();
	/// <summary>
	/// A key here marks a download in progress, and its value is the combined delegate of every
	/// waiting caller.
	/// </summary>
	private static Dictionary<string, Action<string, Texture>> eventDic = new Dictionary<string, Action<string, Texture>>();
	private static StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Set in DownLoadImage and cleared only by CleanUp, which the next URL request runs.
	/// </summary>
	private static bool isFull = false;
	#endregion
	
	// ----------------------------------------------------------------------------
	/// <summary>
	/// 프로필 이미지 URL요청 함수
	/// <summary>
	// ----------------------------------------------------------------------------	
	public static IEnumerator RequestProfileImageUrl(int accId, Action callback = null)
	{
		// Clearing happens before the lookup, so every account is fetched again after a cleanup.
		if(isFull)
		{
			CleanUp();
		}
		
		// 이미 들어있으면 리턴
		if(userUrl.ContainsKey(accId))
		{
			yield break;
		}
		
		using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestListAccIDToGfID(new int[]{accId}))
		{
			yield return NetworkManager.WaitRequest(reqAsync);
			
			int reqResult = reqAsync.GetResult();
		
			if(reqResult == RequestAsync.RES_OK)
			{
				// The server reply is read from the player's GfIDList rather than from the request
				// object.
				GetGFProfileImgUrlFromgfID(GameMgr.Instance.Player.GfIDList);
			}
		}
		if(callback != null)
		{
			callback();
		}
	}

	// ----------------------------------------------------------------------------
	/// <summary>
	/// 프로필 이미지 URL요청 함수
	/// <summary>
	// ----------------------------------------------------------------------------	
	public static IEnumerator RequestProfileImageUrl(List<int> accId_List, Action callback = null)
	{
		if(isFull)
		{
			CleanUp();
		}
		
		if(accId_List.Count != 0)
		{
			// 이미 들어있는 데이터 삭제
			for(int i = accId_List.Count - 1; i >= 0; --i)
			{
				if(userUrl.ContainsKey(accId_List[i]))
				{
					accId_List.RemoveAt(i);
				}
			}
		
			if(accId_List.Count != 0)
			{
				using(RequestAsync reqAsync = GameMgr.Instance.Player.RequestListAccIDToGfID(accId_List.ToArray()))
				{
					yield return NetworkManager.WaitRequest(reqAsync);
					
					int reqResult = reqAsync.GetResult();
				
					if(reqResult == RequestAsync.RES_OK)
					{
						GetGFProfileImgUrlFromgfID(GameMgr.Instance.Player.GfIDList);
					}
				}
			}
		}
		
		if(callback != null)
		{
			callback();
		}
	}
	
	static void GetGFProfileImgUrlFromgfID(List<GfIDData> gfIdList)
	{
		SetPictureUrl(gfIdList);
	}
	
	static void SetPictureUrl(List<GfIDData> gfIdList)
	{
		for(int i = 0, iMax = gfIdList.Count; i < iMax; ++i)
		{
			if(string.IsNullOrEmpty(gfIdList[i].gfID))
			{
				continue;
			}
		
			// IDs are joined with '@', so gfIDs a and b become "a@b".
			sb.Append(gfIdList[i].gfID);
			if(i != iMax - 1)
			{
				sb.Append('@');
			}
		}
		
		// With no usable gfID, every account is still stored with an empty URL so later requests
		// skip it.
		if(sb.Length == 0)
		{
			for(int i = 0, iMax = gfIdList.Count; i < iMax; ++i)
			{
				if(userUrl.ContainsKey(gfIdList[i].accID))
				{
					userUrl[gfIdList[i].accID] = string.Empty;
				}
				else
				{
					userUrl.Add(gfIdList[i].accID, string.Empty);
				}
			}
		}
		else
		{
			string urlData = GFModule.Instance.GetUserPicture(sb.ToString());
			Dictionary<string, string> urlDic = Myutility.GF_ProfileURLParser(urlData);
			// The builder is static and shared across calls, so it is emptied right after use.
			sb.Length = 0;
		
			for(int i = 0, iMax = gfIdList.Count; i < iMax; ++i)
			{
				if(userUrl.ContainsKey(gfIdList[i].accID))
				{
					// A gfID missing from the parsed reply gets an empty URL.
					userUrl[gfIdList[i].accID] = urlDic.ContainsKey(gfIdList[i].gfID) ? urlDic[gfIdList[i].gfID] : string.Empty;
				}
				else
				{
					userUrl.Add(gfIdList[i].accID, urlDic.ContainsKey(gfIdList[i].gfID) ? urlDic[gfIdList[i].gfID] : string.Empty);
				}
			}
		}
	}

	public static string GetProfileImgUrl(int accID)
	{
		return userUrl.ContainsKey(accID) ? userUrl[accID] : string.Empty;
	}
	
	public static void GetTexture(string imgURL, Action<string, Texture> callback)
	{
		// 이미 존재하면
		if(userImage.ContainsKey(imgURL))
		{
			// A cached texture reaches the callback synchronously, inside this call.
			callback(imgURL, userImage[imgURL].GetImange());
		}
		// 이벤트 처리중이면
		else if(eventDic.ContainsKey(imgURL))
		{
			eventDic[imgURL] += callback;
		}
		else
		{
			eventDic.Add(imgURL, callback);
			
			// Static code cannot start coroutines itself, so it borrows the singleton instance.
			FG_SingletoneGeneric<ProfileImangeManager>.Instance.StartCoroutine(DownLoadImage(imgURL));
		}
	}
	
	static IEnumerator DownLoadImage (string imgURL)
	{
		Texture tex = null;
		
		using(WWW www = new WWW(imgURL))
		{
			yield return www;
			
			tex = www.texture;
		}
		
		userImage.Add(imgURL, new ImageData(tex));
		
		// Invokes every queued callback through the combined delegate, then drops the entry so
		// later calls hit the cache.
		eventDic[imgURL](imgURL, userImage[imgURL].GetImange());
		eventDic.Remove(imgURL);
		
		// 너무 많이 저장되어 있으면
		if(!isFull && userImage.Count > MIN_CONTAIN)
		{
			isFull = true;
		}
	}
	
	
	
	private static void CleanUp()
	{
		userUrl.Clear();
		userImage.Clear();
		
		isFull = false;
	}
	
	public class ImageData
	{
		private int retainCount = 0;
		private Texture imange = null;
		private long timeTick = 0;
		
		public ImageData(Texture img)
		{
			retainCount = 0;
			
			imange = img;
		}
		
		/// <summary>
		/// Each call records the current UTC ticks and increments the count.
		/// </summary>
		public Texture GetImange ()
		{
			timeTick = System.DateTime.UtcNow.Ticks;
		
			++retainCount;
			
			return imange;
		}
	}
}
