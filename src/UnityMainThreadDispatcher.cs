using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs work handed over from other threads (ad SDK callbacks) on the main thread, in the next
/// Update. Instance() makes the object on first use; it is kept across scene loads.
/// </summary>
public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static readonly Queue<Action> executionQueue = new Queue<Action>();
    private static UnityMainThreadDispatcher instance;

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("UnityMainThreadDispatcher");
            instance = go.AddComponent<UnityMainThreadDispatcher>();
            DontDestroyOnLoad(go);
        }
        return instance;
    }

    void Update()
    {
        // Taken out under the lock and run after it, so an action may enqueue more work.
        List<Action> actions = new List<Action>();
        lock (executionQueue)
        {
            while (executionQueue.Count > 0)
            {
                actions.Add(executionQueue.Dequeue());
            }
        }
        foreach (Action action in actions)
        {
            action();
        }
    }

    public void Enqueue(IEnumerator action)
    {
        Enqueue(() => { StartCoroutine(action); });
    }

    public void Enqueue(Action action)
    {
        lock (executionQueue)
        {
            executionQueue.Enqueue(action);
        }
    }
}
