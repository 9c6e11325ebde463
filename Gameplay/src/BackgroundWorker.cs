/*
 * Runs a callback after a delay in seconds, using a coroutine started on the singleton instance
 * rather than on the caller, so disabling the caller does not cancel the wait.
 */
using UnityEngine;
using System.Collections;

public class BackgroundWorker : TSingleton<BackgroundWorker>
{
    public delegate void DelayRunMethod();

    public void Play(float delay, DelayRunMethod method)
    {
        StartCoroutine(IEPlay(delay, method));
    }

    private IEnumerator IEPlay(float delay, DelayRunMethod method)
    {
        yield return new WaitForSeconds(delay);

        // A null method is skipped after the wait.
        if (method != null)
            method();

        yield return null;
    }
}
