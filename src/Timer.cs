/*
 * One lazily made object runs all timers in its Update: SetTimer only queues an entry, and each
 * frame takes the game-time delta off it and calls back once it reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

// Calls a callback once (or every interval, with repeat) after the given milliseconds of game time.
// The timers run on one object that lives across scene loads.
public class Timer : MonoBehaviour
{
    class Entry
    {
        public int interval;
        public float remain;
        public bool repeat;
        public System.Action callback;
    }

    static Timer instance;
    readonly List<Entry> m_entries = new List<Entry>();

    static Timer Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject obj = new GameObject("Timer");
                DontDestroyOnLoad(obj);
                instance = obj.AddComponent<Timer>();
            }
            return instance;
        }
    }

    public static void SetTimer(int milliseconds, bool repeat, System.Action callback)
    {
        // Milliseconds become seconds for the countdown: 1500 gives 1.5.
        Instance.m_entries.Add(new Entry { interval = milliseconds, remain = milliseconds * 0.001f, repeat = repeat, callback = callback });
    }

    void Update()
    {
        // A copy is walked so callbacks may add timers and one-shot entries may be removed
        // mid-loop.
        Entry[] entries = m_entries.ToArray();
        foreach (Entry entry in entries)
        {
            entry.remain -= Time.deltaTime;
            if (entry.remain > 0f)
                continue;

            // Re-arming adds to what is left, so 500 ms at -0.02 becomes 0.48; an entry is called
            // at most once per frame.
            if (entry.repeat)
                entry.remain += Mathf.Max(entry.interval * 0.001f, Time.deltaTime);
            else
                m_entries.Remove(entry);
            entry.callback();
        }
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
