/*
 * Gear states ordered as Back 0, Stop 1 and GO 2.
 */
using UnityEngine;

namespace JoyPad
{
    public enum GearState
    {
        Back = 0,
        Stop,
        GO
    }
}
