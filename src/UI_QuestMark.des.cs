/*
 * Stores a quest code through SetData; the class itself never reads it.
 */
using UnityEngine;

public class UI_QuestMark : MonoBehaviour 
{
	int 	m_questCode = 0;

	public 	void 	SetData(int p_questCode)
	{
		m_questCode 			= p_questCode;
	}
}
