/*
 * Keeps one process-wide table mapping each event kind to a handler that carries an int payload.
 * Callers add an event once, can test for it or fetch it by kind, and must remove it before adding
 * that kind again.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameEventHandler
{
    public enum eEvent
    {
        LEVELUP,
        LICENCEUP,
    }

    int m_data;
    
    public GameEventHandler(int data)
    {
        m_data = data;
    }
    public int Data
    {
        get
        {
            return m_data;
        }
    }
    /// <summary>
    /// Static and shared by every caller; the dictionary holds at most one handler per event kind.
    /// </summary>
    static Dictionary<eEvent, GameEventHandler> eventList  = new  Dictionary<eEvent, GameEventHandler>();
    public static GameEventHandler AddEvent(eEvent eventEnum, int data)
    {
        GameEventHandler handler = new GameEventHandler(data);
        // Dictionary.Add throws if this kind is already present, so RemoveEvent has to come first
        // to replace a handler.
        eventList.Add(eventEnum, handler);
        return handler;
    }
    public static bool IsExistEvent(eEvent eventEnum)
    {
        if (eventList.ContainsKey(eventEnum))
            return true;
        return false;
    }

    public static void RemoveEvent(eEvent eventEnum)
    {
        if (eventList.ContainsKey(eventEnum))
            eventList.Remove(eventEnum);
    }

    public static GameEventHandler GetEventHandler(eEvent eventEnum)
    {
        if (eventList.ContainsKey(eventEnum))
            return eventList[eventEnum];

        // An absent kind yields null, so callers check the result before reading Data.
        return null;
    }
}
