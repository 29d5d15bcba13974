/*
 * Resource counter widget; Init finds its icon sprite and its count label among _root's children
 * by path.
 */
using UnityEngine;

[System.Serializable]
public class UI2_TMResource : UI2_ViewComplextWidet 
{
    public UISprite spIcon;
    public UILabel  lbCount;

    public override void Init()
    {
        spIcon = Myutility.FindChildrenByPath<UISprite>(_root, "Sprite (623.psd)");
        lbCount = Myutility.FindChildrenByPath<UILabel>(_root, "Label");
    }
}
