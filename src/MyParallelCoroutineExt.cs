/*
 * Runs coroutines on a shared MonoBehaviour host and counts how many are still running in each
 * named group. MyParallelCoroutine increments the group's count, then starts a wrapper that waits
 * for the real coroutine and decrements the count. Callers can poll the returned MyRunInfo until
 * count reaches zero. A MyParallelSupport must have run Awake before the first call, and the last
 * one to wake becomes the host.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyRunInfo
{
    public int count;
    /// <summary>
    /// The dictionary is static and keeps the same MyRunInfo for a group across calls, so counts
    /// from different callers in one group add up.
    /// </summary>
    public static Dictionary<string, MyRunInfo> runners = new Dictionary<string, MyRunInfo>();
}

public class MyParallelSupport : MonoBehaviour
{
    public static MyParallelSupport instance;
    void Awake()
    {
        instance = this;
    }
}

public static class MyParallelCoroutineExt
{
    private static IEnumerator MyDoParallel(IEnumerator coroutine, MyRunInfo ri)
    {
        yield return MyParallelSupport.instance.StartCoroutine(coroutine);
        --ri.count;
    }

    public static MyRunInfo MyParallelCoroutine(this IEnumerator coroutine, string group = "default")
    {
        if (!MyRunInfo.runners.ContainsKey(group))
            MyRunInfo.runners[group] = new MyRunInfo();
        var ri = MyRunInfo.runners[group];
        // The count rises before the coroutine starts, so a caller polling right after this call
        // never sees zero too early.
        ++ri.count;
        MyParallelSupport.instance.StartCoroutine(MyDoParallel(coroutine, ri));
        return ri;
    }
}
