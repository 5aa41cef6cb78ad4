// Stand-in for the community UnityMainThreadDispatcher script: actions queued from any thread run in its Update on the main thread; one queued during that run waits for the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static readonly Queue<Action> queue = new Queue<Action>();
    static UnityMainThreadDispatcher instance;

    public static UnityMainThreadDispatcher Instance() => instance;

    public void Enqueue(Action action)
    {
        lock (queue) queue.Enqueue(action);
    }

    void Awake()
    {
        if (instance != null) return;
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        int count;
        lock (queue) count = queue.Count;
        for (; count > 0; count--)
        {
            Action action;
            lock (queue) action = queue.Dequeue();
            action();
        }
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
