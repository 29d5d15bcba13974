/*
 * Debug button labelled "Send" that starts a billing purchase with the string "50".
 */
using UnityEngine;

public class EditNetwork : MonoBehaviour
{
    
    void SendNetwork()
    {

        SYSMgr_Billing.purchase("50");
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 50), "Send"))
        {
            SendNetwork();
        }

    }
}
