/*
 * Internal fish state enum running from Idle, which is 0 and the default, to Die, which is 5.
 */
using UnityEngine;

    enum eFishState
    {
        Idle,
        Nomar,
        Excitement ,
        Berserk ,
        Burrow ,
        Die
    } ;
