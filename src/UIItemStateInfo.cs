/*
 * Struct holding two private string arrays, _title and _value, which are null in a default
 * instance.
 */
using UnityEngine;
using DefineEnum;

public struct UIItemStateInfo
{
    string[ ] _title;
    string[ ] _value;
}
