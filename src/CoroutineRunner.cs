/*
 * Lets static code run coroutines on the scene instance that Awake stores, so Awake must run
 * before any static call. StartCountdown remembers one routine so that StopCountdown can stop just
 * that one and leave the others running.
 */
using UnityEngine;
using System.Collections;

public class CoroutineRunner : MonoBehaviour
{
    static MonoBehaviour runner;
    static IEnumerator curCountdown;

    private void Awake()
    {
        runner = this;
    }

    public static Coroutine StartCoroutineRunner(IEnumerator routine)
    {
        return runner.StartCoroutine(routine);
    }

    public static void StopAll()
    {
        runner.StopAllCoroutines();
    }

    public static void StartCountdown(IEnumerator routine)
    {
        curCountdown = routine;
        runner.StartCoroutine(curCountdown);
    }

    public static void StopCountdown()
    {
        if (curCountdown != null)
        {
            runner.StopCoroutine(curCountdown);
        }
    }
}
