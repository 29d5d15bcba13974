using UnityEngine;
using System.Collections;
using System.Reflection;

// Moves the game from scene to scene: the current scene lets its data go (ReleaseData or
// IF_SceneRelease, answered by CompleteRelease), the next scene is loaded, and a scene that sets
// itself up in steps answers with CompleteInitialize. Progress runs from 0 to 1 meanwhile.
public class Sceneloader
{
    float m_progress = 1f;
    bool m_isReleased;
    bool m_isInitialized;
    string m_currentScene = string.Empty;

    public float Progress
    {
        get { return m_progress; }
    }

    public string CurrentScene
    {
        get { return m_currentScene; }
    }

    public bool IsLoading
    {
        get { return m_progress < 1f; }
    }

    public void CompleteRelease()
    {
        m_isReleased = true;
    }

    public void CompleteInitialize()
    {
        m_isInitialized = true;
    }

    public IEnumerator LoadScene(string sceneName, bool waitInitialize)
    {
        m_progress = 0f;
        m_isReleased = false;
        m_isInitialized = false;

        if (ReleaseCurrentScene())
        {
            while (!m_isReleased)
            {
                yield return null;
            }
        }
        m_progress = 0.5f;

        Application.LoadLevel(sceneName);
        yield return null;
        m_currentScene = sceneName;
        m_progress = 0.9f;

        while (waitInitialize && !m_isInitialized)
        {
            yield return null;
        }
        m_progress = 1f;
    }

    // Asks the scene's controllers to let go; false when no controller of the scene has anything to release.
    bool ReleaseCurrentScene()
    {
        bool asked = false;
        foreach (Object found in Object.FindObjectsOfType(typeof(MonoBehaviour)))
        {
            MonoBehaviour mono = found as MonoBehaviour;
            if (mono is IF_SceneRelease)
            {
                ((IF_SceneRelease)mono).SceneRelease();
                asked = true;
            }
            else if (mono.GetType().GetMethod("ReleaseData", BindingFlags.Instance | BindingFlags.Public) != null)
            {
                mono.SendMessage("ReleaseData");
                asked = true;
            }
        }
        return asked;
    }
}
