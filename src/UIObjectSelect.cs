using UnityEngine;

//---------------------------------------------//
//설명 : 오브젝트 선택메뉴 클래스
//---------------------------------------------//
public class UIObjectSelect : MonoUI {

	[SerializeField]
	GameObject[] objs;
	
	//---------------------------------------------//
	// 인스턴스 얻기
	//---------------------------------------------//
	public UIObjectSelect Init(params GameObject[] g)
	{
		// Replaces the serialized list, and returns this so calls can be chained.
		objs = g;
		return this;
	}
	
	//---------------------------------------------//
	// 오브젝트 선택
	//---------------------------------------------//
	public void SetSelect(int select)
	{
		// Activates only the entry at select. A negative or out-of-range index turns every entry
		// off. Null entries are skipped, and SetActive is called only when the state actually
		// changes.
		for(int i = 0, imax = objs.Length ; i < imax; i++)
		{
			if(objs[i] == null)
			{
				continue;
			}
			if(i == select)	// 인자로 받은 인덱스와 일치하면 온
			{
				if(objs[i].activeSelf == false)
				{
					objs[i].SetActive(true);
				}
			}
			else	// 나머지는 전부 오프
			{
				if(objs[i].activeSelf == true)
				{
					objs[i].SetActive(false);
				}
			}
		}
	}

	//---------------------------------------------//
	// 오브젝트 모두 선택 해제.
	//---------------------------------------------//
	public void NoneSelect()
	{
		for(int i = 0, imax = objs.Length ; i < imax; i++)
		{
			if(objs[i] == null)
				continue;

			if(objs[i].activeSelf == true)
			{
				objs[i].SetActive(false);
			}
		}
	}

	//---------------------------------------------//
	// select GameObject 개수 2개 일때 인자 참거짓값으로 하나식 선택
	//---------------------------------------------//
	public void SetSelect(bool on)
	{
		// Only works with exactly two entries; any other length does nothing. True shows entry 0
		// and hides entry 1, false does the reverse.
		if(objs.Length != 2)
		{
			return;
		}
		
		if(on)
		{
			if(objs[0] != null)
			{
				if(objs[0].activeSelf == false)
				{
					objs[0].SetActive(true);
				}
			}
			
			if(objs[1] != null)
			{
				if(objs[1].activeSelf == true)
				{
					objs[1].SetActive(false);	
				}
			}
		}
		else
		{
			if(objs[0] != null)
			{
				if(objs[0].activeSelf == true)
				{
					objs[0].SetActive(false);
				}
			}
			
			if(objs[1] != null)
			{
				if(objs[1].activeSelf == false)
				{
					objs[1].SetActive(true);
				}
			}
		}
	}

	//-------------------------------------------------------------//
	// @brief 선택 리스트 수를 반환한다.
	// @return 선택 리스트 수
	//-------------------------------------------------------------//
	public int Count
	{
		get
		{
			// Returns -1 when no list is assigned, so an unassigned list can be told apart from an
			// empty one (0).
			if(objs != null)
			{
				return objs.Length;
			}
			else
			{
				return -1;
			}
		}
	}
	
	//-------------------------------------------------------------//
	// @brief 인덱스에 해당하는 오브젝트를 반환한다.
	// @param[in] 원하는 인덱스
	// @return 원하는 오브젝트
	//-------------------------------------------------------------//	
	public GameObject GetObject(int index)
	{
		// There is no bounds check, so an index outside 0..Count-1 throws
		// IndexOutOfRangeException.
		return objs[index];
	}

	public override void Back()
	{
	}
}
