using System;
using UnityEngine;

// Calls the connected actions when its button is tapped.
public class UI_Button_Action : MonoBehaviour
{
    Action m_action;

    public void Connect(Action action)
    {
        m_action += action;
    }

    void OnClick()
    {
        if (m_action != null)
        {
            m_action();
        }
    }
}
