using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in's script life cycle as the game's scripts see it.
public class LifeCycleTests : IDisposable
{
    /// <summary>
    /// Resets the loop and the time scale, since the second test stops game time.
    /// </summary>
    public void Dispose() { PlayerLoop.Reset(); Time.timeScale = 1f; }

    class Recorder : MonoBehaviour
    {
        public readonly List<string> calls = new List<string>();
        void Awake() { calls.Add("Awake"); }
        void OnEnable() { calls.Add("OnEnable"); }
        IEnumerator Start() { calls.Add("Start"); yield return new WaitForSeconds(0.5f); calls.Add("Waited " + Time.time.ToString("0.0")); }
        void Update() { if (!calls.Contains("Update")) calls.Add("Update"); }
    }

    [Fact]
    public void ScriptsGetAwakeStartUpdateAndCoroutinesWaitTheirSeconds()
    {
        Recorder recorder = new GameObject("Recorder").AddComponent<Recorder>();
        // Awake and OnEnable run at AddComponent; Start waits for the first frame of the loop.
        Assert.Equal(new[] { "Awake", "OnEnable" }, recorder.calls);
        PlayerLoop.Run(1f);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Waited 0.5" }, recorder.calls);

        // A game script: RacingDeactiveObj counts the frames' time in Update and hides its object after deactiveTime.
        GameObject effect = new GameObject("Effect");
        // Added while inactive, so the script starts counting only once it is activated.
        effect.SetActive(false);
        effect.AddComponent<RacingDeactiveObj>().deactiveTime = 1f;
        effect.SetActive(true);
        PlayerLoop.Run(0.9f);
        Assert.True(effect.activeSelf);
        // 0.9 plus 0.2 passes the 1 second deactiveTime.
        PlayerLoop.Run(0.2f);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void CoroutineStartedByNameRunsInRealTimeWhileGameTimeIsStopped()
    {
        // AutoAnimationControlScript, ignoring the time scale, plays its clip from its AniPlay coroutine and
        // hides the object when the clip's length has passed in real time.
        GameObject fx = new GameObject("Fx");
        fx.SetActive(false);
        fx.AddComponent<Animation>().clip = new AnimationClip { name = "fx" };
        fx.AddComponent<AutoAnimationControlScript>().ignoreTimeScale = true;
        // With game time stopped, only a real-time coroutine can hide the object, between 0.8 and
        // 1.2 seconds of real time.
        Time.timeScale = 0f;
        fx.SetActive(true);
        PlayerLoop.Run(0.8f);
        Assert.True(fx.activeSelf);
        PlayerLoop.Run(0.4f);
        Assert.False(fx.activeSelf);
    }
}
