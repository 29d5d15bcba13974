/*
 * Debug button that passes the player's current HP minus 50 to the racing scene's Dec_HP.
 */
using UnityEngine;

public class DebugRaceReset : MonoBehaviour 
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "reset"))
        {
            RacingSceneController.Instance.Dec_HP(RacingSceneController.Instance.Player_HP - 50f);
        }
    }
}
