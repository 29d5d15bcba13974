/*
 * Lets code attach callbacks to points in an animation clip. Each callback's list index is stored
 * as the event's int parameter, and the event message calls EventReceivFunction, which invokes the
 * callback at that index.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animation))]
public class AnimationEventSendMsg : MonoBehaviour
{

    public delegate void animationEventReceiver();
    List<animationEventReceiver> aniEvents = new List<animationEventReceiver>();


    public void AddEvent(animationEventReceiver callback, string aniname, float time)
    {
        aniEvents.Add(callback);
        int n = aniEvents.Count - 1;
        AnimationEvent aniEvent = new AnimationEvent();
        aniEvent.time = time;
        aniEvent.functionName = "EventReceivFunction";
        aniEvent.intParameter = n;

        this.animation[aniname].clip.AddEvent(aniEvent);
    }

    public void EventReceivFunction(int number)
    {
        aniEvents[number]();
    }
}
