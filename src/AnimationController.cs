/*
 * Debug panel drawn with immediate-mode GUI that lists every clip of an avatar's Animation
 * component as buttons and plays the chosen one. SetAvata collects the clip names, and OnGUI
 * rebuilds the buttons every frame. A toggle sets looping, and the public speed is applied on each
 * play.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimationController : MonoBehaviour
{
    public GameObject avata;
    Animation ani;
    public Vector2 pos;
    bool loop;
    private List<string> animationName = new List<string>();
    public int size = 50;
    public float speed = 1;
    public void SetAvata(GameObject g)
    {
        // Names are cleared only when an existing avatar is replaced; the Act button calls this
        // again with the same object, so the list is rebuilt rather than doubled.
        if (avata != null)
        {
            animationName.Clear();
        }
        avata = g;
        ani = g.animation;
        foreach (AnimationState state in ani)
        {
            animationName.Add(state.name);
        }
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 200, 100, 100), "Act"))
        {
            if (avata != null)
            {
                SetAvata(avata);
            }
        }
        if (GUI.Button(new Rect(0, 400, 100, 100), "Loop:" + loop))
        {
            loop = !loop;
        }
        if (animationName.Count == 0)
        {
            return;
        }
        // Buttons are laid out two per row, each row size pixels tall; for 5 names length is 2,
        // rows 0 and 1 show indices 0 to 3, and the odd index 4 gets its own row below.
        int length = animationName.Count / 2;
        for (int j = 0; j < length; ++j)
        {
            for (int i = 0; i < 2; ++i)
            {
                int j2 = j * 2 + i;
                if (GUI.Button(new Rect(pos.x + i * 100, pos.y + j * size, 100, size), animationName[j2]))
                {
                    Time.timeScale = 1;
                    if (loop)
                        ani[animationName[j2]].wrapMode = WrapMode.Loop;
                    else
                        ani[animationName[j2]].wrapMode = WrapMode.Once;
                    ani[animationName[j2]].speed = speed;
                    // Rewinding to 0 makes a repeat click restart the clip from its beginning.
                    ani[animationName[j2]].normalizedTime = 0;
                    ani.Play(animationName[j2]);
                }
            }
        }
        if (animationName.Count % 2 == 1)
        {
            int j2 = animationName.Count - 1;
            if (GUI.Button(new Rect(pos.x, pos.y + length * size, 100, size), animationName[j2]))
            {
                if (loop)
                    ani[animationName[j2]].wrapMode = WrapMode.Loop;
                else
                    ani[animationName[j2]].wrapMode = WrapMode.Once;
                ani[animationName[j2]].speed = speed;
                ani[animationName[j2]].normalizedTime = 0;
                ani.Play(animationName[j2]);
            }
        }
    }
}
