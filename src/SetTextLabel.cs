using UnityEngine;

// Puts a text on the label of this object (or of its first child that has one).
public class SetTextLabel : MonoBehaviour
{
    UILabel _label;

    public void SetText(string text)
    {
        if (_label == null)
            _label = GetComponentInChildren<UILabel>();
        _label.text = text;
    }
}
