using UnityEngine;

using Engine;
using Engine.Utility;
using UI_Enum;


public class CastScript : MonoBehaviour
{

    public CastScript()
    {
    }
}
