/*
 * Test hook that connects a button to a handler that parses the input field's text as an integer.
 */
using System;
using UnityEngine;

public class AddExpTest : MonoBehaviour
{
    public UIInput m_inputExp;
    public UI_Button_Action m_btnActAddExp;

    void Awake()
    {
        m_btnActAddExp.Connect(Act_AddExp);
    }
	
	void Act_AddExp ()
    {
        int newExp = Convert.ToInt32(m_inputExp.text);
    }


}
