using UnityEngine;
using UI;
using Replay;
using DataTable;
using DefineEnum;

public struct UIItemStateInfo
{
    string[ ] _title;
    string[ ] _value;
}
