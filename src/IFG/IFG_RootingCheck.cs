/*
 * Reports the rooting check result through an Action<bool> callback rather than a return value.
 */
using System;
using UnityEngine;

namespace IFG
{
    public interface IFG_RootingCheck
    {
        void RootingCheck(Action<bool> callback);
    }
}
