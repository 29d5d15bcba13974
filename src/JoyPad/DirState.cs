/*
 * Three horizontal direction states: LEFT 0, MIDDLE 1 and RIGHT 2.
 */
using UnityEngine;

namespace JoyPad
{
    public enum DirState
    {
        LEFT = 0,
        MIDDLE ,
        RIGHT ,
    }
}
