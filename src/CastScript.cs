/*
 * Empty component with only an empty constructor and no behaviour.
 */
using UnityEngine;



public class CastScript : MonoBehaviour
{

    public CastScript()
    {
    }
}
