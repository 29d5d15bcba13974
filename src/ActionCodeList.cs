/*
 * Collects integer action codes and returns one picked uniformly at random.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionCodeList
{
    int action;
    List<int> actionCodeList;

    public ActionCodeList()
    {   
        actionCodeList = new List<int>();
    }

    public void Add(int code)
    {
        actionCodeList.Add(code);
    }

    /// <summary>
    /// Integer Random.Range excludes the upper bound, so each stored index is reachable; at least
    /// one code must be added first.
    /// </summary>
    public int ChooseCode()
    {
        return actionCodeList[Random.Range(0, actionCodeList.Count)];
    }
}
