// Plug-in stand-in helper: like the real SDKs' main-thread dispatchers, answers come back through
// the game's callbacks on the next frame, not inside the call that showed the ad.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginDispatcher : MonoBehaviour
{
    static PluginDispatcher instance;
    static readonly Queue<Action> pending = new Queue<Action>();

    internal static void Post(Action callback)
    {
        if (instance == null)
        {
            pending.Clear();
            GameObject go = new GameObject("PluginDispatcher");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PluginDispatcher>();
        }
        pending.Enqueue(callback);
    }

    void Update()
    {
        int count = pending.Count;
        for (int i = 0; i < count; i++) pending.Dequeue()();
    }
}
