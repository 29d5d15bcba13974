using UnityEngine;
using System;

// A prefab that a screen makes at run time, and where it goes.
[Serializable]
public class UIPrefab
{
	public GameObject _prefab;
	public Transform _root;
}
