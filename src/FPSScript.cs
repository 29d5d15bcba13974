/*
 * Frame counter that draws, in red at the top-left corner, the number of frames counted over the
 * last second. The same count is exposed through Fps.
 */
using UnityEngine;

public class FPSScript : MonoBehaviour
{
    float totalTime;
    int tempframe;
    int fps;
    Vector2 size;
    public bool useNGUI;
    GUIStyle guistyle;
    private static int count = 0;

    void Start()
    {
        size = new Vector2(Screen.width, Screen.height);
        guistyle = new GUIStyle();
        guistyle.fontSize = 20;
        guistyle.normal.textColor = Color.red;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Subtracting one second keeps the leftover time instead of dropping it. For example, 1.02 s
    /// becomes 0.02 s and carries into the next window.
    /// </summary>
    void Update()
    {
        totalTime += Time.deltaTime;
        tempframe++;
        if (totalTime >= 1.0f)
        {
            totalTime--;
            fps = tempframe;
            tempframe = 0;
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(20, 20, 100, 50), fps.ToString(), guistyle);
        
    }

    public int Fps
    {
        get 
        {
            return fps;
        }
    }
}
