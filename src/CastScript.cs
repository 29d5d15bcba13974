using UnityEngine;

using Engine;
using Engine.Utility;
using UI_Enum;
using UI;


public class CastScript : MonoBehaviour
{

    public CastScript()
    {
    }
}
