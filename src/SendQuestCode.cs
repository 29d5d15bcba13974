/*
 * Holds an inspector-set sendCode; SendCode has an empty body.
 */
using UnityEngine;

public class SendQuestCode : MonoBehaviour
{
   public int sendCode;

   public void SendCode()
   {
   }
}
