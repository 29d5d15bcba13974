/*
 * Plays the object's Animation from the start whenever it is enabled and deactivates the object
 * once playback ends. With ignoreTimeScale set, the AniPlay coroutine instead drives the default
 * clip's time from real time, so it runs even when Time.timeScale is 0. routineStart keeps a
 * second coroutine from starting.
 */
using UnityEngine;
using System.Collections;

public class AutoAnimationControlScript : MonoBehaviour
{
    public bool ignoreTimeScale;
    public float aniSpeed = 1;
    bool routineStart;
    Animation ani;
    AnimationState aniState;

    public void Awake()
    {
        if (ani != null)
        {
            return;
        }
        ani = GetComponent<Animation>();
        aniState = ani[ani.clip.name];
        routineStart = false;
    }

    public void OnEnable()
    {
        if (ani == null)
        {
            Awake();
        }
        foreach (AnimationState item in ani)
        {
            item.normalizedTime = 0;
            item.speed = aniSpeed;
        }
        if (!ignoreTimeScale)
        {
            ani.Play();
        }
        else
        {
            if (routineStart)
            {
                return;
            }
            StartCoroutine("AniPlay");
            routineStart = true;
        }
    }

    void Update()
    {
        // As soon as the Animation reports that nothing is playing, the object switches itself
        // off.
        if (!ani.isPlaying)
        {
            EndAnimation();
        }
    }

    public void SetActAnimation(float aniSpeed)
    {
        ani.Stop();
        foreach (AnimationState item in animation)
        {
            item.normalizedTime = 0;
            this.aniSpeed = aniSpeed;
            item.speed = this.aniSpeed;
        }
        if (!ignoreTimeScale)
        {
            ani.Play();
        }
        else
        {
            if (routineStart)
            {
                return;
            }
            StartCoroutine("AniPlay");
            routineStart = true;
        }
    }

    public IEnumerator AniPlay()
    {
        AnimationState aniState = ani[ani.clip.name];
        float currT = Time.realtimeSinceStartup;
        float StartT = currT;
        float aniT = 0;
        float lenth = aniState.length;
        // Setting time 0 and sampling applies the first frame before playback starts.
        aniState.time = aniT;
        ani.Sample();
        ani.Play();
        while (aniT < lenth)
        {
            currT = Time.realtimeSinceStartup;
            // Elapsed real seconds times aniSpeed; for example, 0.5 s at speed 2 puts the clip at
            // 1 s, and the loop exits once that value reaches the clip length.
            aniT = (currT - StartT) * aniSpeed;
            aniState.time = aniT;
            yield return null;
        }
        ani.Stop();
        if (aniState.wrapMode == WrapMode.Loop)
        {
            // A looping clip restarts by launching a fresh coroutine, and routineStart stays true
            // throughout.
            StartCoroutine("AniPlay");
        }
        else
        {
            EndAnimation();
        }
    }

    public void OnDisable()
    {
        // Only a coroutine started in ignoreTimeScale mode needs stopping; clearing routineStart
        // lets the next OnEnable start it again.
        if (!routineStart || !ignoreTimeScale)
        {
            return;
        }
        StopCoroutine("AniPlay");
        routineStart = false;
    }

    void EndAnimation()
    {
        gameObject.SetActive(false);
    }
}
