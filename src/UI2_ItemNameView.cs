/*
 * Shows an item name inside one of seven grade-specific child objects, GRADE_1 to GRADE_7 under
 * GRADE, and fills that grade's own label. The lookups happen lazily on the first SetNameWithGrade
 * call.
 */
using UnityEngine;

public class UI2_ItemNameView : MonoBehaviour 
{
	[SerializeField]
	GameObject[] m_grade;
	UILabel[] _nameList;
	UILabel[] _gradeNameList;

	/// <summary>
	/// One text code per grade object, indexed the same way as m_grade.
	/// </summary>
	private static readonly int[] TEXTCODE_GRAD = new int[] {1858 , 1859 , 1860 , 1861 , 1862 , 1863 , 5095};


	bool _init = false;

	void Init()
	{
		// Replaces the serialized m_grade with the seven children found by path.
		InitGrade(Myutility.FindChildrenByPath(gameObject, "GRADE"));
		_nameList = new UILabel[m_grade.Length];
		_gradeNameList = new UILabel[m_grade.Length];
		
		for(int i = 0 , count = m_grade.Length ; i < count ; i++ )
		{
			if( m_grade[i] == null )
				continue;
			
			_nameList[i] = Myutility.FindChildrenByPath<UILabel>( m_grade[i] , "TEXT");
			_gradeNameList[i] = Myutility.FindChildrenByPath<UILabel>( m_grade[i] , "Label");

			if( _gradeNameList[i] != null )
			{
				// Strips any UI2_LocalizeLabel from the grade label, since this class writes that
				// label's text itself.
				UI2_LocalizeLabel localize = _gradeNameList[i].GetComponent<UI2_LocalizeLabel>();
				if( localize != null )
					Destroy (localize);
			}
		
		}
	}

	void InitGrade(GameObject root)
	{
		m_grade = new GameObject[7];
		
		for(int i = 0 , count = m_grade.Length ; i < count ; i++ )
		{
			m_grade[i] = Myutility.FindChildrenByPath(root , string.Format("GRADE_{0}" , (i+1) ) );
		}
		
	}

	public void SetNameWithGrade( string _name , int grade)
	{
		if(!_init)
		{
			Init();
			_init = true;
		}
		// grade is a zero-based index, so grade 0 shows GRADE_1. The loop returns at the first
		// missing grade object, and a grade outside 0 to 6 hides them all.
		for(int i = 0 , count = m_grade.Length ; i < count ; i++ )
		{
			if( m_grade[i] == null )
				return;
			
			if( i == grade )
			{
				NGUITools.SetActive(m_grade[i], true);
				_nameList[i].text = _name;

				if( _gradeNameList[i] != null )
				{
					_gradeNameList[i].text = SYSMgr_Localize.GetText( TEXTCODE_GRAD[i] );
				}
			}
			else
			{
			
			
				NGUITools.SetActive(m_grade[i], false);
				_nameList[i].text = string.Empty;
				
				if( _gradeNameList[i] != null )
				{
					_gradeNameList[i].text = string.Empty;
				}
			}
		}
	}
}
