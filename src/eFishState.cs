using UnityEngine;
using DataTable;

    enum eFishState
    {
        Idle,
        Nomar,
        Excitement ,
        Berserk ,
        Burrow ,
        Die
    } ;
