using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions on the main thread. Any thread (the socket threads) may queue an action; the
/// queue is drained in Update. Loom.Current makes its own GameObject "Loom" the first time it is
/// asked for, which must happen on the main thread (AppDelegate.Awake does it).
/// </summary>
public class Loom : MonoBehaviour
{
    class DelayedItem
    {
        public float delay;
        public float time;
        public Action action;
    }

    static Loom _current;

    static readonly object queueLock = new object();
    static List<Action> actions = new List<Action>();
    static List<DelayedItem> delayedQueued = new List<DelayedItem>();

    // Main-thread only: delayed actions whose run time is known.
    List<DelayedItem> delayed = new List<DelayedItem>();
    List<Action> currentActions = new List<Action>();

    public static Loom Current
    {
        get
        {
            if (_current == null)
            {
                GameObject go = new GameObject("Loom");
                _current = go.AddComponent<Loom>();
            }
            return _current;
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        lock (queueLock)
        {
            actions.Add(action);
        }
    }

    /// <summary>
    /// Runs the action on the main thread about delaySeconds after it is queued. The delay is
    /// counted in game time from the first Update that sees the action.
    /// </summary>
    public static void QueueOnMainThread(Action action, float delaySeconds)
    {
        lock (queueLock)
        {
            if (delaySeconds > 0f)
            {
                delayedQueued.Add(new DelayedItem() { delay = delaySeconds, action = action });
            }
            else
            {
                actions.Add(action);
            }
        }
    }

    void Awake()
    {
        if (_current == null)
        {
            _current = this;
        }
    }

    void OnDestroy()
    {
        if (_current == this)
        {
            _current = null;
        }
    }

    void Update()
    {
        float now = Time.time;

        lock (queueLock)
        {
            currentActions.AddRange(actions);
            actions.Clear();

            foreach (DelayedItem item in delayedQueued)
            {
                item.time = now + item.delay;
                delayed.Add(item);
            }
            delayedQueued.Clear();
        }

        for (int i = 0; i < delayed.Count; )
        {
            if (delayed[i].time <= now)
            {
                currentActions.Add(delayed[i].action);
                delayed.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        // Actions queued while these run wait for the next frame.
        foreach (Action action in currentActions)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
        currentActions.Clear();
    }
}
