using UnityEngine;
using System;

// One part of a character (the Unity character customization sample's element): its name ("female_hair-001") and the resource it is made from.
[Serializable]
public class CharacterElement
{
    public string name;
    public string bundleName;

    public CharacterElement(string name, string bundleName)
    {
        this.name = name;
        this.bundleName = bundleName;
    }

    public bool IsLoaded
    {
        get { return true; }
    }

    public GameObject Create()
    {
        GameObject obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(bundleName, typeof(GameObject)));
        obj.name = name;
        return obj;
    }
}
