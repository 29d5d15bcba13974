/*
 * A debug button toggles the renderers of all notes on or off together, showing the current state
 * in its label.
 */
using UnityEngine;

public class TestNoteRenderer : MonoBehaviour
{
    public GameObject[] notes;
    bool render = false;

    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 450, 150, 50), "NoteSphere :" + render))
        {
            render = !render;
            for (int i = 0; i < notes.Length; i++)
            {
                notes[i].renderer.enabled = render;
            }
        }
    }
}
