/*
 * Runs a fever round of pooled fish that leap through preset sets and are tapped. Setup builds or
 * reuses the fish pool under _cloneRoot and gives each FeverSetObject its slot transforms.
 * StartFever starts UpdateRoutine, which shows sets one by one with configured delays, and
 * TimeCheck, which releases each set after _showTime and ends the round after the requested count.
 * While running, a fish above y 0.1 gets a note that tracks its screen position. A touch hitting
 * that note reports a judgment and returns the fish to the pool.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A set root with fixed slot transforms. _fishObjIndexList holds the pool indices placed into it,
/// used as a stack.
/// </summary>
[System.Serializable]
public class FeverSetObject
{
	public GameObject _feverSetMain;
	private Transform[] _setList;
	private System.Collections.Generic.List<int> _fishObjIndexList;

	private float _showTime;
	private float _tempTime;
	
	/// <summary>
	/// Throws if Init has not run yet, since _setList is still null.
	/// </summary>
	public int setListCount
	{
		get
		{
			return _setList.Length;
		}
	}
	
	public bool activeSelf
	{
		get
		{
			return _feverSetMain.activeSelf;
		}
	}

	public void Init(int startIndex, int maxFishCount)
	{
		// Later calls return here, before the index list is cleared.
		if (_setList != null)
			return ;
		
		_setList = new Transform[maxFishCount];
		
		for (int i = 0, max = _setList.Length; i < max; i++)
		{
			// Example: startIndex 6, i 0 gives the path "Fever_Fish_Dummy006/Fish06".
			_setList[i] = Myutility.FindChildrenByPath<Transform>(_feverSetMain, string.Format("Fever_Fish_Dummy{0}/Fish{1}", (startIndex + i).ToString("D3"), (startIndex + i).ToString("D2")));
		}
		
		if (_fishObjIndexList == null)
			_fishObjIndexList = new System.Collections.Generic.List<int>();
		else
			_fishObjIndexList.Clear();
	}
	
	public void SetActive(bool state)
	{
		_feverSetMain.SetActive(state);
	}
	
	public void SetFishObjTransformAndAdd(GameObject objFish, int fishObjIndex)
	{
		// The count before adding is the next free slot. Adding more fish than maxFishCount would
		// index past _setList.
		int fishIndex = _fishObjIndexList.Count;
		_fishObjIndexList.Add(fishObjIndex);
		
		Myutility.SetTransformByParent(objFish.transform, _setList[fishIndex], false);
	}
	
	/// <summary>
	/// Pops the most recently added index. An empty list returns 0, which callers use as pool index
	/// 0.
	/// </summary>
	public int GetFishIndexAndRemove()
	{
		int lastIndex = _fishObjIndexList.Count - 1;
		if (lastIndex == -1)
			return 0;
		int fishObjIndex = _fishObjIndexList[lastIndex];
		_fishObjIndexList.RemoveAt(lastIndex);
		
		return fishObjIndex;
	}
	
	public void SetTime(float showTime)
	{
		_showTime = showTime;
		_tempTime = 0.0f;
	}
	
	/// <summary>
	/// Adds each frame's delta. Example: with showTime 3 at a steady 60 fps, this turns true after
	/// about 180 calls.
	/// </summary>
	public bool IsEndTime(float deltaTime)
	{
		_tempTime += deltaTime;
		if (_tempTime >= _showTime)
		{
			return true;
		}
		
		return false;
	}
}

public class CsRunFever : MonoBehaviour
{
	private const string JUMPANI = "4";
	public float _hitRadius;
	public Camera _camera;
	public Camera _judgeCamera;
	/// <summary>
	/// Layer index, used both as the notes' layer and, shifted as 1 &lt;&lt; layer, as the
	/// sphere-cast mask.
	/// </summary>
	public int _eventMaskLayer;
	public int _fishCountInSet;
	
	public Transform _cloneRoot;
	public GameObject _feverCameraTransObj;
	
	public FeverSetObject[] _feverSetList;
	
	public float[] _delayTime;
	public float _showTime;
	private FeverObject[] _feverObjList;
	
	private int _currentFishCode;
	
	/// <summary>
	/// Next pool slot to hand out. It wraps to 0, so sets take fish round-robin.
	/// </summary>
	private int _lastActiveObjectIndex;
	
	private bool _isLast;
	private bool _isRun;
	private int _totalSetCount;
	
	private System.Func<GameObject> _getNoteCallback;
	private System.Action<int, int, Vector2> _judgeCallback;
	private System.Action _endCallback;

	/// <summary>
	/// Resizes the pool when poolMaxCount changes, destroying old fish, and re-instantiates all
	/// fish when resourceCode changes. Otherwise it reuses them. All fish are parked under
	/// _cloneRoot and then hidden by deactivating that root.
	/// </summary>
	public void Setup(GameObject fishResources, int resourceCode, int poolMaxCount, System.Action<int, int, Vector2> judgeCallbak, System.Action endCallback, System.Func<GameObject> getNoteCallback)
    {
		_judgeCallback = judgeCallbak;
		_endCallback = endCallback;
		_getNoteCallback = getNoteCallback;
		
		if (_feverObjList == null)
		{
			_feverObjList = new FeverObject[poolMaxCount];
		}

		// 개체수가 달라질때 초기화 한번 해줌.
		if (_feverObjList.Length != poolMaxCount)
		{
			for (int i = 0, imax = _feverObjList.Length; i < imax; i++)
			{
				if (_feverObjList[i] != null)
					_feverObjList[i].Destroy();
			}
			
			_feverObjList = new FeverObject[poolMaxCount];
		}
        //reset.
		// Fish Setting
		for (int i = 0, imax = _feverObjList.Length; i < imax; i++)
		{
			// _currentFishCode still holds the previous call's code here; it is updated only after
			// this loop.
			if (_currentFishCode != resourceCode && _feverObjList[i] != null)
			{
				_feverObjList[i].Destroy();
				_feverObjList[i] = null;
			}
			
			if (_feverObjList[i] == null)
			{
				_feverObjList[i] = new FeverObject();
				_feverObjList[i]._fishObject = Instantiate(fishResources) as GameObject;
			}
			Myutility.SetTransformByParent(_feverObjList[i]._fishObject.transform, _cloneRoot, false);
			_feverObjList[i]._fishObject.SetActive(true);
		}
		
		// Clone을 필요로 하지 않는다. Fever 오브젝트들, _feverObjList[0 ~ 20]이 각각 생성된 상태에서 작업이 진행됨.
		_cloneRoot.gameObject.SetActive(false);
		
		_currentFishCode = resourceCode;

		_feverCameraTransObj.SetActive(false);
        
        // FishObject Setting
		for (int i = 0, imax = _feverSetList.Length; i < imax; i++)
		{
			// Example: with 5 fish per set, set 0 gets slots 1–5 and set 1 gets slots 6–10.
			_feverSetList[i].Init(i * _fishCountInSet + 1, _fishCountInSet);
			_feverSetList[i].SetActive(false);
		}
		
		
	}
	
	/// <summary>
	/// Swaps x and z of the renderer's local bounds for the collider. Without a renderer, it makes
	/// a cube of side 4 divided by the x scale; for example, scale 2 gives side 2.
	/// </summary>
	private void SetFishCollider(Transform root)
	{
		SkinnedMeshRenderer renderer = Myutility.FindOnlyChild<SkinnedMeshRenderer>(root, "Finn");
		BoxCollider collider = root.gameObject.AddComponent<BoxCollider>();
		if (renderer != null)
		{
			Vector3 center = renderer.localBounds.center;
			float t = center.x;
			center.x = center.z;
			center.z = t;
			collider.center = center;
			
			Vector3 size = renderer.localBounds.size;
			t = size.x;
			size.x = size.z;
			size.z = t;
			collider.size = size;
		}
		else
		{
			float oneValue = 1.0f / root.localScale.x;
			collider.size = oneValue * 4.0f * Vector3.one;
		}
	}
	
	public void StartFever(int feverCount)
	{
		// This flag gates Update and LateUpdate. Clearing it also stops UpdateRoutine from showing
		// further sets.
		_isRun = true;
		
		// 패턴 반복횟수
		_totalSetCount = feverCount;
		
		// 파이브 카메라는 카메라와 타겟 오브젝트가 이미 셋팅 되어있는 상태
		CameraSetting();

		StartCoroutine(UpdateRoutine());
		StartCoroutine(TimeCheck());
	}
	
	private void EndFever()
	{
		_isRun = false;
		_feverCameraTransObj.SetActive(false);
		
		// The end callback fires only from here, once TimeCheck has counted enough releases.
		_endCallback.Invoke();
	}
	
	private void CameraSetting()
	{
		ThirdPersonCamera_Sea thirdPerson = _camera.GetComponent<ThirdPersonCamera_Sea>();
		// 타겟을 바꿔준다.
		thirdPerson.ChangeTarget(_feverCameraTransObj.transform, 0.0f);
		
		// FOV 를 강제로 바꾼다.
		_camera.fieldOfView = 40.0f;
		
		_feverCameraTransObj.SetActive(true);
	}
	
	private IEnumerator UpdateRoutine()
	{
		// Example: feverCount 4, 3 sets, delays [1, 2]. Sets 0, 1, 2, 0 appear at t = 0, 1, 3 and
		// 4 seconds.
		int totalSet = _totalSetCount;
		int currentSet = 0;
		
		int setIndex = 0;
		int timeDelayIndex = 0;

		_lastActiveObjectIndex = 0;
		
		while (currentSet < totalSet && _isRun)
		{
			// 피버 타임에 등장하는 3D 물수리 빠르게 나오른 부분
			ActiveFeverSet(setIndex);
			
			_feverSetList[setIndex].SetTime(_showTime);
			// 다음 세트가 나오기 까지의 딜레이
			yield return new WaitForSeconds(_delayTime[timeDelayIndex]);
			timeDelayIndex++;
			if (timeDelayIndex >= _delayTime.Length)
				timeDelayIndex = 0;
			setIndex++;
			if (setIndex >= _feverSetList.Length)
				setIndex = 0;
			
			currentSet++;
		}
	}
	
	private IEnumerator TimeCheck()
	{
		int totalSet = _totalSetCount;
		int currentSet = 0;
		// Counts releases, not activations, so the round ends only after the last shown set has
		// timed out.
		while (currentSet < totalSet)
		{
			int i = 0, imax = _feverSetList.Length;
			for (; i < imax; i++)
			{
				if (!_feverSetList[i].activeSelf)
					continue;
				
				// Time adds up only while a set is active.
				if (_feverSetList[i].IsEndTime(Time.deltaTime))
				{
					ReleaseFeverSet(i);
					currentSet++;
				}
			}
			yield return null;
		}
		
		EndFever();
	}
	
	private void Update()
	{
		if (!_isRun)
			return ;
		
		MobileTouch();
	}
	
	private void LateUpdate()
	{
		if (!_isRun)
			return ;
		
		for (int i = 0, imax = _feverObjList.Length; i < imax; i++)
		{
			if (!_feverObjList[i]._fishObject.activeSelf)
				continue;
			
			// Notes are assigned lazily, once the fish qualifies in SetCheckActiveNote.
			if (_feverObjList[i]._noteObject == null)
			{
				SetCheckActiveNote(i);
			}
			
			if (_feverObjList[i]._noteObject != null && _feverObjList[i]._noteObject.activeSelf)
			{
				DrawFeverNote(i);
				TimeCheckFeverNote(i);
			}
		}

	}
	
	
	private void SetCheckActiveNote(int index)
	{
		// A note appears only after the fish rises above world y 0.1.
		if (_feverObjList[index]._fishObject.transform.position.y > 0.1f)
		{
			_feverObjList[index]._noteObject = Myutility.SafeAddComponent<CsRunFeverNote>(_getNoteCallback.Invoke());
			_feverObjList[index]._noteObject.NoteIndex = index;
			_feverObjList[index]._noteObject.SetLayer(_eventMaskLayer);
			_feverObjList[index]._noteObject.SetActive(true);
		}
	}
	
	private void DrawFeverNote(int index)
	{
		_feverObjList[index]._noteObject.Draw(Convert3DFishPositionTo2DnotePosition(_feverObjList[index]._fishObject.transform.position));
	}
	
	private void TimeCheckFeverNote(int index)
	{
		if (_feverObjList[index]._noteObject.IsOverTime)
		{
			_feverObjList[index]._noteObject.SetActive(false);
		}
	}
	
	private Vector3 Convert3DFishPositionTo2DnotePosition(Vector3 fishPosition)
	{
		// Maps viewport 0–1 to a centred 1280×720 space. Example: viewport (0.75, 0.25) gives
		// (320, -180).
		Vector3 screenPosition = _camera.WorldToViewportPoint(fishPosition);
		screenPosition.x = (screenPosition.x - 0.5f) * 1280.0f;
        screenPosition.y = (screenPosition.y - 0.5f) * 720.0f;	// *768이 아니고 * 720 에서 댕긴다. 
		return screenPosition;
	}
	
	private void EditorTouch()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = _judgeCamera.ScreenPointToRay(Input.mousePosition);
			// Casts a sphere of _hitRadius up to 1000 units on the event layer only. Every note it
			// hits is judged.
			RaycastHit[] hits = Physics.SphereCastAll(ray, _hitRadius, 1000, 1 << _eventMaskLayer);
			for (int i = 0, imax = hits.Length; i < imax; i++)
			{
				CsRunFeverNote note = hits[i].transform.GetComponent<CsRunFeverNote>();
				if (note == null)
					continue;
				
				JudgeAction(note.NoteIndex);
			}
		}
	}
	
	private void MobileTouch()
	{
		if( Input.touchCount > 0 )
		{
			Touch[] touchList = Input.touches;
			
			for( int i = 0, j = touchList.Length; i < j; ++i)
			{
				Touch touch = Input.GetTouch(i);
				
                // Only the frame a touch begins counts; held or moving touches are ignored.
                if(touch.phase == TouchPhase.Began)
				{
					Ray ray = _judgeCamera.ScreenPointToRay(touchList[i].position);
					RaycastHit[] hits = Physics.SphereCastAll(ray, _hitRadius, 1000, 1 << _eventMaskLayer);
					for (int k = 0, kmax = hits.Length; k < kmax; k++)
					{
						CsRunFeverNote note = hits[k].transform.GetComponent<CsRunFeverNote>();
						if (note == null)
							continue;
						JudgeAction(note.NoteIndex);
					}
				}
            }
        }
	}
	
	private void JudgeAction(int fishIndex)
	{
		// The position is captured before reparenting moves the fish.
		Vector3 judgePos = Convert3DFishPositionTo2DnotePosition(_feverObjList[fishIndex]._fishObject.transform.position);
		
		Myutility.SetTransformByParent(_feverObjList[fishIndex]._fishObject.transform, _cloneRoot, false);
		_feverObjList[fishIndex]._noteObject.SetActive(false);
		_feverObjList[fishIndex]._noteObject = null;
		
		// Always reports judge 1, 1 with the note's 2D position.
		_judgeCallback.Invoke(1, 1, judgePos);
	}
	
	private void ActiveFeverSet(int index)
	{
		// Fills the set's slots from the pool in round-robin order. Example: pool 20, 5 per set:
		// indices 0–4, then 5–9, wrapping after 19. Each fish plays the "4" clip.
		_feverSetList[index].SetActive(true);
		
		// 하나의 Set에 지정된 Fish들 초기화
		for (int i = 0, imax = _feverSetList[index].setListCount; i < imax; i++)
		{
			// TileSet에 이름대로 오브젝트를 넣어준다.
			_feverSetList[index].SetFishObjTransformAndAdd(_feverObjList[_lastActiveObjectIndex]._fishObject, _lastActiveObjectIndex);
			_feverObjList[_lastActiveObjectIndex]._fishObject.animation.Play(JUMPANI);
			
			_lastActiveObjectIndex++;
			if (_lastActiveObjectIndex == _feverObjList.Length)
				_lastActiveObjectIndex = 0;
		}
	}
	
	private void ReleaseFeverSet(int index)
	{
		for (int i = 0, imax = _feverSetList[index].setListCount; i < imax; i++)
		{
			// Pops the set's fish indices, parks each fish back under _cloneRoot and hides its
			// note if it still has one.
			int fishIndex = _feverSetList[index].GetFishIndexAndRemove();
			Myutility.SetTransformByParent(_feverObjList[fishIndex]._fishObject.transform, _cloneRoot, false);
			
			if (_feverObjList[fishIndex]._noteObject != null)
			{
				_feverObjList[fishIndex]._noteObject.SetActive(false);
				_feverObjList[fishIndex]._noteObject = null;
			}
		}
		_feverSetList[index].SetActive(false);
	}
}
