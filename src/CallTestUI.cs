/*
 * Initializes the assigned MonoUI2 and shows it through its UI2_Move type.
 */
using UnityEngine;

public class CallTestUI : MonoBehaviour
{
   public MonoUI2 _testUI;
   public void Start()
   {
      _testUI.Init();
      ( _testUI as UI2_Move ).Show();
   }
}
