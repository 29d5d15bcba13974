/*
 * Joypad contract with read-write horizon and vertical floats and a write-only int velocity.
 */
using UnityEngine;

namespace JoyPad
{
    public interface IJoyPad
    {
        float horizon { get; set; }
        float vertical { get; set; }
        int velocity { set; }
    }
}
