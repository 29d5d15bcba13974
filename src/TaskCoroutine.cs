/*
 * Runs an IEnumerator as a pausable Unity coroutine by stepping it by hand and yielding each value
 * it produces. Pause sets a flag the loop checks before each step, and Resume starts a new loop
 * that continues the same enumerator. When the enumerator finishes, the callback gets 0.
 */
using UnityEngine;
using System.Collections;

public class TaskCoroutine
{
    System.Collections.IEnumerator currentIE;
    System.Action<int> completeCallback;
    MonoBehaviour mono;
    bool isPause;
    bool isComplete;
    /// <summary>
    /// Generation counter; each Task loop captures its value at start.
    /// </summary>
    int taskId;

    public TaskCoroutine(MonoBehaviour mono, System.Collections.IEnumerator ie, System.Action<int> completeCallback)
    {
        this.completeCallback = completeCallback;
        this.mono = mono;
        isPause = false;
        currentIE = ie;
    }

    public static Coroutine StartCoroutine(MonoBehaviour mono, System.Action<int> completeCallback, IEnumerator ie)
    {
        TaskCoroutine taskCoroutine = new TaskCoroutine(mono, ie, completeCallback);
        return mono.StartCoroutine(taskCoroutine.Task());
    }

    public static Coroutine StartCoroutine(TaskCoroutine taskCoroutine)
    {
        return taskCoroutine.mono.StartCoroutine(taskCoroutine.Task());
    }

    public bool IsPause
    {
        get
        {
            return isPause;
        }
    }

    public void Resume()
    {
        if (isPause && !isComplete)
        {
            isPause = false;
            // Bumping the counter makes an older loop still waiting on a yield exit at its next
            // check, so only one loop advances the enumerator.
            taskId++;
            mono.StartCoroutine(Task());
        }
    }

    public void Pause()
    {
        if (!isPause)
        {
            isPause = true;
        }
    }

    public void Reset()
    {
        // Only clears the completion flag; the enumerator is not rewound.
        isComplete = false;
    }

    IEnumerator Task()
    {
        int id = taskId;
        while (true)
        {
            if (isPause || id != taskId)
            { break; }
            if (currentIE.MoveNext())
            {
                yield return currentIE.Current;
            }
            else
            {
                if (completeCallback != null)
                {
                    completeCallback(0);
                }
                isComplete = true;
                break;
            }
        }
    }

}
