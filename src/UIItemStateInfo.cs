using UnityEngine;
using Replay;
using DefineEnum;

public struct UIItemStateInfo
{
    string[ ] _title;
    string[ ] _value;
}
