using UnityEngine;
using System.Collections.Generic;

// Builds a character from its parts, as the Unity character customization sample does: the character's base
// ("Character/female") with one element a category ("hair" -> "Character/female_hair-001") put under it.
// A category whose element is null has none.
public class CharacterGenerator
{
    const string RESOURCE_PATH = "Character/";
    const string ROD_BONE = "Rod00";

    string currentCharacter;
    Dictionary<string, CharacterElement> currentConfiguration = new Dictionary<string, CharacterElement>();

    public static bool ReadyToUse
    {
        get { return true; }
    }

    public static CharacterGenerator CreateWithEquip(string character, Dictionary<string, string> equip)
    {
        CharacterGenerator generator = new CharacterGenerator();
        generator.currentCharacter = character;
        foreach (KeyValuePair<string, string> pair in equip)
            generator.ChangeElement(pair.Key, pair.Value);
        return generator;
    }

    public bool ConfigReady
    {
        get
        {
            foreach (CharacterElement element in currentConfiguration.Values)
            {
                if (element != null && !element.IsLoaded)
                    return false;
            }
            return true;
        }
    }

    public void ChangeElement(string category, string elementName)
    {
        currentConfiguration[category] = string.IsNullOrEmpty(elementName) ? null : new CharacterElement(elementName, RESOURCE_PATH + elementName);
    }

    public GameObject Generate()
    {
        GameObject root = (GameObject)Object.Instantiate(Resources.Load(RESOURCE_PATH + currentCharacter, typeof(GameObject)));
        root.name = currentCharacter;
        if (root.animation == null)
            root.AddComponent<Animation>();
        if (root.transform.Find(ROD_BONE) == null)   // a blank base (no model file) gets the bone that the rod hangs on
            new GameObject(ROD_BONE).transform.SetParent(root.transform, false);
        return Generate(root);
    }

    // Puts the current elements under root in place of the ones it holds.
    public GameObject Generate(GameObject root)
    {
        foreach (string category in currentConfiguration.Keys)
        {
            Transform old = root.transform.Find(category);
            if (old != null)
                Object.Destroy(old.gameObject);
        }
        foreach (KeyValuePair<string, CharacterElement> pair in currentConfiguration)
        {
            GameObject holder = new GameObject(pair.Key);
            Myutility.SetTransformByParent(holder.transform, root.transform, true);
            if (pair.Value != null)
                Myutility.SetTransformByParent(pair.Value.Create().transform, holder.transform, true);
        }
        return root;
    }
}
